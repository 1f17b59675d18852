/*
 * Two process-wide network helpers: SetTls configures the static ServicePointManager, and IsOnline
 * estimates connectivity from the local interface statistics.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Security;

using TalriRo;

namespace PrineVo {
	public class Network {
		public static void SetTls() {
			try {
				System.Net.ServicePointManager.Expect100Continue = true;
				// The |= adds TLS 1.2 to the protocols already enabled instead of replacing them.
				// The callback accepts a server certificate only when there are no SSL policy
				// errors, and it applies to every later request in the process.
				System.Net.ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
				System.Net.ServicePointManager.ServerCertificateValidationCallback = (snder, cert, chain, error) => error == SslPolicyErrors.None;
			} catch (Exception ex) {
				Views.Msg.LogError(ex);
			}
		}

		public static bool IsOnline {
			get {
				var result = false;
				try {
					if (NetworkInterface.GetIsNetworkAvailable()) {
						var faces = NetworkInterface.GetAllNetworkInterfaces();
						// True only if some interface is up, is not a tunnel or loopback, and has
						// both received and sent IPv4 bytes; any exception leaves the result
						// false.
						result = faces
										.Where(face => face.OperationalStatus == OperationalStatus.Up)
										.Where(face => face.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
										.Where(face => face.NetworkInterfaceType != NetworkInterfaceType.Loopback)
										.Select(face => face.GetIPv4Statistics())
										.Any(statistics => (statistics.BytesReceived > 0) && (statistics.BytesSent > 0));
					}
				} catch {
				}

				return result;
			}
		}
	}
}
