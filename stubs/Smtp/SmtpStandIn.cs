/*
 * SMTP stand-in: the mail server the program sends through cannot be reached here. This accepts
 * plain SMTP on a local port (EHLO, AUTH PLAIN/LOGIN, MAIL, RCPT, DATA, QUIT) and keeps each
 * message as a .eml file in a folder, so a run can read what the program sent.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Stubs.Smtp
{
    public class SmtpStandIn
    {
        private readonly TcpListener _listener;
        public string Folder { get; }
        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public SmtpStandIn(int port, string folder)
        {
            Folder = folder;
            Directory.CreateDirectory(folder);
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            _ = AcceptLoop();
        }

        private async Task AcceptLoop()
        {
            while (true)
            {
                var client = await _listener.AcceptTcpClientAsync();
                _ = Serve(client);
            }
        }

        private async Task Serve(TcpClient client)
        {
            using (client)
            {
                var stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                await writer.WriteLineAsync("220 localhost SMTP stand-in");
                string line;
                while ((line = await reader.ReadLineAsync()) != null)
                {
                    var verb = line.Split(' ')[0].ToUpperInvariant();
                    switch (verb)
                    {
                        case "EHLO":
                            await writer.WriteLineAsync("250-localhost");
                            await writer.WriteLineAsync("250 AUTH PLAIN LOGIN");
                            break;
                        case "AUTH":
                            // LOGIN asks for the user and the password in two more lines; PLAIN may carry them inline.
                            var parts = line.Split(' ');
                            if (parts[1].ToUpperInvariant() == "LOGIN")
                            {
                                await writer.WriteLineAsync("334 VXNlcm5hbWU6");
                                await reader.ReadLineAsync();
                                await writer.WriteLineAsync("334 UGFzc3dvcmQ6");
                                await reader.ReadLineAsync();
                            }
                            else if (parts.Length == 2)
                            {
                                await writer.WriteLineAsync("334 ");
                                await reader.ReadLineAsync();
                            }
                            // Any user and password get 235: the lines that LOGIN or PLAIN send
                            // are read and dropped, whereas a real SMTP server checks them and can
                            // answer 535.
                            await writer.WriteLineAsync("235 Authentication succeeded");
                            break;
                        case "DATA":
                            await writer.WriteLineAsync("354 End data with <CR><LF>.<CR><LF>");
                            var body = new StringBuilder();
                            while ((line = await reader.ReadLineAsync()) != null && line != ".")
                                body.Append(line.StartsWith("..") ? line[1..] : line).Append("\r\n");
                            var path = Path.Combine(Folder, $"{DateTime.UtcNow:yyyyMMddHHmmssfff}-{Guid.NewGuid():N}.eml");
                            await File.WriteAllTextAsync(path, body.ToString());
                            await writer.WriteLineAsync("250 OK: queued");
                            break;
                        case "QUIT":
                            await writer.WriteLineAsync("221 Bye");
                            return;
                        // MAIL and RCPT get 250 without the address being read or kept, and the
                        // order of commands is never checked, so DATA before MAIL is accepted
                        // where a real server answers 503. The kept file holds only the DATA text.
                        case "HELO": case "MAIL": case "RCPT": case "RSET": case "NOOP":
                            await writer.WriteLineAsync("250 OK");
                            break;
                        default:
                            await writer.WriteLineAsync("502 Command not implemented");
                            break;
                    }
                }
            }
        }

        public static async Task Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 2525;
            var folder = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "smtp-stand-in");
            var server = new SmtpStandIn(port, folder);
            Console.WriteLine($"SMTP stand-in on 127.0.0.1:{server.Port}, mail kept in {folder}");
            await Task.Delay(Timeout.Infinite);
        }
    }
}
