/*
 * Tests each public call of `Requisicao` against a `ServidorTeste`. Every test sets the server's
 * reply, calls the method with a base URL pointing at that server, and checks the return value. It
 * then checks the one recorded request: its path, fields of its JSON body, and the `Authorization`
 * header.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LibIntegracaoVelvitroApi;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Libraries.Tests
{
    public class VelvitroTests
    {
        /// <summary>
        /// Three outcomes: a 200 reply with `erro` returns that text followed by `#-1: `, a 200
        /// reply with `autorizacao` returns its value, and a 500 reply returns `-1` whatever the
        /// body says.
        /// </summary>
        [Theory]
        [InlineData(200, "{\"erro\":\"Placa nao encontrada\"}", "Placa nao encontrada#-1: ")]
        [InlineData(200, "{\"autorizacao\":\"AUT-9\"}", "AUT-9")]
        [InlineData(500, "{\"erro\":\"falha\"}", "-1")]
        public void ValidaOcr(int status, string resposta, string esperado)
        {
            using (ServidorTeste srv = new ServidorTeste())
            {
                srv.Status = status;
                srv.Resposta = resposta;
                string ret = new Requisicao().ValidaOcr(new InfoVeiculo("268610", "R01", "ABC1234", "2024-05-06"), srv.Url + "/cvc/");
                Assert.Equal(esperado, ret);
                ServidorTeste.Pedido p = Assert.Single(srv.Pedidos);
                // The base URL ends in `/cvc/` and the request arrives at `/cvc/ocorvalida/`, so
                // the call appends its own path segment.
                Assert.Equal("/cvc/ocorvalida/", p.Url);
                Assert.Equal("ABC1234", (string)JObject.Parse(p.Corpo)["placa"]);
                // This call is expected to send no credentials at all.
                Assert.Null(p.Headers["Authorization"]);
            }
        }

        /// <summary>
        /// The `message` of the reply body is returned as-is, including text with spaces and
        /// digits. The HTTP status stays 200 while the JSON `code` says 201.
        /// </summary>
        [Theory]
        [InlineData("gravado")]
        [InlineData("gravado em 2024-10-06")]
        public void RegistraFluxo(string mensagem)
        {
            using (ServidorTeste srv = new ServidorTeste())
            {
                srv.Resposta = "{\"code\":201,\"message\":\"" + mensagem + "\"}";
                Movimento mov = new Movimento(7, "E", "M01", "2024-05-06 14:05:09", 2, "ABC1234", "aW1n");
                Assert.Equal(mensagem, new Requisicao().RegistraFluxo(mov, srv.Url + "/"));
                ServidorTeste.Pedido p = Assert.Single(srv.Pedidos);
                Assert.Equal("/movimento/", p.Url);
                // Expects HTTP Basic authentication: the ASCII `user:password` pair,
                // Base64-encoded, after the word `Basic`.
                Assert.Equal("Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("YOUR_USERNAME:YOUR_PASSWORD")), p.Headers["Authorization"]);
                JObject jo = JObject.Parse(p.Corpo);
                Assert.Equal("ABC1234", (string)jo["movimento"]["plate"]);
                // The lane given as the fifth constructor argument is serialized as a JSON number,
                // not a string.
                Assert.Equal(2, (int)jo["movimento"]["lane"]);
            }
        }

        /// <summary>
        /// The reply's `ok` value is the return value. Images keep their list order and their types
        /// go out as the codes `Z` and `P`.
        /// </summary>
        [Fact]
        public void RegistraOcorrencia()
        {
            using (ServidorTeste srv = new ServidorTeste())
            {
                srv.Resposta = "{\"ok\":\"1234\"}";
                byte[] zoom = { 1, 2, 3 };
                byte[] pano = { 4, 5, 6, 7 };
                Ocorrencia oc = new Ocorrencia();
                oc.placa = "ABC1234";
                oc.tipo = TipoInfracao.Pedagio;
                oc.imagens = new List<Imagen>
                {
                    new Imagen { tipo = Imagem.Zoom, imagem = Imagem.ToBase64(zoom) },
                    new Imagen { tipo = Imagem.Panoramica, imagem = Imagem.ToBase64(pano) }
                };
                Assert.Equal("1234", new Requisicao().RegistraOcorrencia(oc, srv.Url + "/cvc/"));
                ServidorTeste.Pedido p = Assert.Single(srv.Pedidos);
                Assert.Equal("/cvc/ocorrencia/", p.Url);
                JArray imagens = (JArray)JObject.Parse(p.Corpo)["imagens"];
                Assert.Equal("Z", (string)imagens[0]["tipo"]);
                // `AQID` and `BAUGBw==` are the standard Base64 of bytes {1,2,3} and {4,5,6,7},
                // confirming `Imagem.ToBase64` output is sent unchanged.
                Assert.Equal("AQID", (string)imagens[0]["imagem"]);
                Assert.Equal("P", (string)imagens[1]["tipo"]);
                Assert.Equal("BAUGBw==", (string)imagens[1]["imagem"]);
            }
        }
    }
}
