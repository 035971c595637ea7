/*
 * Sends a byte payload as an HTTP POST on a new thread, so the caller returns before the upload
 * finishes. When the upload throws a WebException, it calls itself again with the attempt count
 * raised by one. Once the count reaches the limit, it appends the error to an optional log file.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Cylerel.Http
{
	public class Post
	{
		private class RetryWebClient : WebClient
		{
			public int MaxRetries { get; set; }

			public int RetryCount { get; set; }
		}

		public static void PostSyc(string toUrl, byte[] data, string logPath = "", string userAgent = "", string referer = "", int failRetry = 0, int retryed = 0)
		{
			Uri uri = new Uri(toUrl);
			RetryWebClient client = new RetryWebClient();
			client.MaxRetries = failRetry;
			client.RetryCount = retryed;
			// A null proxy makes the request skip any proxy settings.
			client.Proxy = null;
			client.Headers.Add("Accept", "*/*");
			client.Headers.Add("User-Agent", userAgent);
			if (!string.IsNullOrEmpty(referer))
			{
				client.Headers.Add("Referer", referer);
			}
			client.UploadDataCompleted += delegate(object o, UploadDataCompletedEventArgs e)
			{
				((IDisposable)o).Dispose();
			};
			new Thread(delegate()
			{
				try
				{
					client.UploadData(uri, "POST", data);
				}
				catch (WebException ex)
				{
					// With failRetry 2 and the default retryed 0, attempts run with counts 0, 1
					// and 2, three tries in all, before logging.
					if (client.RetryCount < client.MaxRetries)
					{
						client.RetryCount++;
						Post.PostSyc(toUrl, data, logPath, userAgent, referer, failRetry, client.RetryCount);
					}
					else if (!string.IsNullOrEmpty(logPath))
					{
						File.AppendAllText(logPath, "\r\n提交数据失败：" + ex.Message);
					}
				}
				finally
				{
					client.Dispose();
				}
			}).Start();
		}
	}
}
