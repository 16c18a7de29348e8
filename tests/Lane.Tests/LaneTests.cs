using System.Net.Sockets;
using System.Text;
using ClienteNMetrologico;
using Torteto.MMS;
using Xunit;

[Collection("portas")]
public class LaneTests
{
    [Fact]
    public void J6_LaneStartsSegmentsAndEightPorts()
    {
        FormServer lane = Host.Abrir(() => new FormServer(new[] { "1" }));
        try
        {
            Assert.Equal("Sevidor V: 2 -> Faixa: 1", Host.NaTela(lane, () => lane.Text));
            for (int porta = 8010; porta <= 8017; porta++)
                using (var c = new TcpClient()) c.Connect("127.0.0.1", porta);
            string erro = null;
            Assert.StartsWith("009999", Encoding.ASCII.GetString(new SharedMemory("IdxA1", 1024).getMem(ref erro)));
        }
        finally { Host.Fechar(lane); }
    }
}
