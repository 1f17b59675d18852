// Stand-in for the SMTP server of the program's mail (TalriRo.Mailer with conf/email.json: Host 127.0.0.1,
// the port below, Protocol NONE). It listens on 127.0.0.1 only, takes every message without login and
// writes it whole (headers, body and attachments, as sent) to the mail folder as NNNN-<time>.eml.
//
//   dotnet SmtpStandIn.dll [--port 2525] [--dir ./mail]
using System;
using System.Buffers;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using SmtpServer;
using SmtpServer.Protocol;
using SmtpServer.Storage;

namespace SmtpStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port = 2525;
            string dir = "mail";
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[++i]); break;
                    case "--dir": dir = args[++i]; break;
                    default: Console.Error.WriteLine("usage: SmtpStandIn [--port N] [--dir FOLDER]"); return 2;
                }
            }
            dir = Path.GetFullPath(dir);
            Directory.CreateDirectory(dir);
            var options = new SmtpServerOptionsBuilder()
                .ServerName("localhost")
                .Endpoint(b => b.Endpoint(new IPEndPoint(IPAddress.Loopback, port)))
                .Build();
            var services = new SmtpServer.ComponentModel.ServiceProvider();
            services.Add(new FolderStore(dir));
            var server = new SmtpServer.SmtpServer(options, services);
            Console.WriteLine($"SMTP stand-in listening on 127.0.0.1:{port}, mail in {dir}");
            server.StartAsync(CancellationToken.None).Wait();
            return 0;
        }
    }

    /// <summary>Writes each received message to its own .eml file.</summary>
    sealed class FolderStore : MessageStore
    {
        private readonly string dir;
        private int count;

        public FolderStore(string dir)
        {
            this.dir = dir;
            count = Directory.GetFiles(dir, "*.eml").Length;
        }

        public override async Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction,
            ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
        {
            int n = Interlocked.Increment(ref count);
            string file = Path.Combine(dir, $"{n:0000}-{DateTime.Now:yyyyMMdd-HHmmss}.eml");
            string part = file + ".part";
            using (var stream = File.Create(part))
                foreach (ReadOnlyMemory<byte> segment in buffer)
                    await stream.WriteAsync(segment, cancellationToken);
            // Renamed when complete, so a reader of the folder never sees half a message.
            File.Move(part, file);
            Console.WriteLine($"{Path.GetFileName(file)}: from {transaction.From?.User}@{transaction.From?.Host} to {transaction.To.Count} recipient(s)");
            return SmtpResponse.Ok;
        }
    }
}
