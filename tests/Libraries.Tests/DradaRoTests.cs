/*
 * Checks the DradaRo client against a local ServidorTeste that records each request and answers
 * with a chosen status and body. The tests cover how validaPlaca, checaPlaca, BasicPost, PostRest2
 * and PostRest3 turn replies into results and error text, and which URL and body each request
 * carries. Each test makes its own server, so its request list starts empty.
 */
using Xunit;

namespace Libraries.Tests
{
    public class DradaRoTests
    {
        /// <summary>
        /// codigo 1 gives true and no sErro. codigo -1 gives false with mensagem as sErro. A 500
        /// gives false with Erro: followed by the status description.
        /// </summary>
        [Theory]
        [InlineData(200, "{\"codigo\":\"1\"}", true, null)]
        [InlineData(200, "{\"codigo\":\"-1\",\"mensagem\":\"Placa invalida\"}", false, "Placa invalida")]
        [InlineData(500, "", false, "Erro: Internal Server Error")]
        public void ValidaPlaca(int status, string resposta, bool esperado, string sErro)
        {
            using (ServidorTeste srv = new ServidorTeste())
            {
                srv.Status = status;
                srv.Resposta = resposta;
                DradaRo.DradaRo dr = new DradaRo.DradaRo();
                Assert.Equal(esperado, dr.validaPlaca("ABC1234", srv.Url + "/Api"));
                Assert.Equal(sErro, dr.sErro);
                // The plate goes as the sPlaca query parameter of Placas under the given base,
                // with sData after it.
                Assert.StartsWith("/Api/Placas?sPlaca=ABC1234&sData=", Assert.Single(srv.Pedidos).Url);
            }
        }

        /// <summary>
        /// checaPlaca returns the autorizacao value when the reply has one, else the erro text.
        /// </summary>
        [Theory]
        [InlineData("{\"autorizacao\":\"AUT-77\"}", "AUT-77")]
        [InlineData("{\"erro\":\"Nao autorizado\"}", "Nao autorizado")]
        public void ChecaPlaca(string resposta, string esperado)
        {
            using (ServidorTeste srv = new ServidorTeste())
            {
                srv.Resposta = resposta;
                DradaRo.DradaRo dr = new DradaRo.DradaRo(srv.Url + "/checa");
                Assert.Equal(esperado, dr.checaPlaca("ABC1234", "2024-05-06 14:05:09", "R01"));
                ServidorTeste.Pedido p = Assert.Single(srv.Pedidos);
                Assert.Equal("/checa", p.Url);
                // The posted body is JSON with the plate under placa and the third argument under
                // equiptoid.
                Newtonsoft.Json.Linq.JObject jo = Newtonsoft.Json.Linq.JObject.Parse(p.Corpo);
                Assert.Equal("ABC1234", (string)jo["placa"]);
                Assert.Equal("R01", (string)jo["equiptoid"]);
            }
        }

        [Fact]
        public void ChecaPlacaEBasicPost_PostamNaSuaUrl()
        {
            using (ServidorTeste srv = new ServidorTeste())
            {
                srv.Resposta = "{\"autorizacao\":\"AUT-77\"}";
                DradaRo.DradaRo dr = new DradaRo.DradaRo(srv.Url + "/checa");
                // validaPlaca with another URL takes request 0; checaPlaca still posts to the URL
                // given to the constructor, as request 1.
                dr.validaPlaca("ABC1234", srv.Url + "/Api");
                Assert.Equal("AUT-77", dr.checaPlaca("ABC1234", "2024-05-06 14:05:09", "R01"));
                Assert.Equal("/checa", srv.Pedidos[1].Url);
                // A reply holding only autorizacao gives -1 from BasicPost, which posts to the URL
                // it is called with.
                Assert.Equal("-1", new DradaRo.DradaRo().BasicPost(srv.Url + "/basico", "{\"placa\":\"ABC1234\"}"));
                Assert.Equal("/basico", srv.Pedidos[2].Url);
            }
        }

        [Fact]
        public void PostRest2_EnviaOObjetoJson()
        {
            using (ServidorTeste srv = new ServidorTeste())
            {
                srv.Resposta = "{\"result\":\"gravado\"}";
                // The reply's result value comes first, then OK and Completed, joined by CRLF.
                Assert.Equal("gravado\r\nOK\r\nCompleted", new DradaRo.DradaRo().PostRest2(srv.Url + "/post", "{\"placa\":\"ABC1234\"}"));
                Assert.Equal("ABC1234", (string)Newtonsoft.Json.Linq.JObject.Parse(Assert.Single(srv.Pedidos).Corpo)["placa"]);
            }
        }

        /// <summary>
        /// A JSON string that holds JSON is unwrapped first. An object with several fields yields
        /// each value on its own line in order (2, duplicado, ABC1234) before OK and Completed. A
        /// 500 gives only the status description.
        /// </summary>
        [Theory]
        [InlineData(200, "\"{\\\"result\\\":\\\"gravado\\\"}\"", "gravado\r\nOK\r\nCompleted")]
        [InlineData(200, "{\"codigo\":\"2\",\"mensagem\":\"duplicado\",\"placa\":\"ABC1234\"}", "2\r\nduplicado\r\nABC1234\r\nOK\r\nCompleted")]
        [InlineData(500, "{\"result\":\"x\"}", "Internal Server Error")]
        public void PostRest3(int status, string resposta, string esperado)
        {
            using (ServidorTeste srv = new ServidorTeste())
            {
                srv.Status = status;
                srv.Resposta = resposta;
                DradaRo.DradaRo dr = new DradaRo.DradaRo();
                Assert.Equal(esperado, dr.PostRest3(srv.Url + "/post", "{\"placa\":\"ABC1234\"}"));
                Assert.Contains("ABC1234", Assert.Single(srv.Pedidos).Corpo);
            }
        }
    }
}
