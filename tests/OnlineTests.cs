/*
 * Tests that Online.Get returns a response body that ParseVersionString reads as a number, and
 * that it returns "" once nothing listens. An HttpListener on a free loopback port answers a
 * single request.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using CydeVel;
using Xunit;

namespace CydeVel.Tests
{
    public class OnlineTests
    {
        [Fact]
        public async Task Get_ReturnsTheBodyAndNothingWhereNothingAnswers()
        {
            // Port 0 lets the system pick a free port, which is read and released so that
            // HttpListener can bind it.
            TcpListener portFinder = new TcpListener(IPAddress.Loopback, 0);
            portFinder.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)portFinder.LocalEndpoint).Port + "/";
            portFinder.Stop();

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // The server answers one request and then ends, and awaiting it makes sure it has
            // answered.
            Task server = Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                // NumberStyles.Float allows the trailing newline, so this parses as 1.7.
                byte[] body = Encoding.UTF8.GetBytes("1.7\n");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });

            // As getCurrVersionDoWork reads the online version.
            Assert.Equal(1.7, Helpers.ParseVersionString(Online.Get(url + "minotix_ver/crj_update_in_game.txt")));
            await server;
            listener.Stop();

            // After Stop nothing listens on the port, so the request fails and Get returns "".
            Assert.Equal("", Online.Get(url));
        }
    }
}
