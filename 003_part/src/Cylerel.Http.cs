using System;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Cylerel.Http
{
	public class Post
	{
		private class RetryWebClient : WebClient
		{
			private int maxRetries;

			private int retryCount;

			[SpecialName]
			public int GetMaxRetries()
			{
				return this.maxRetries;
			}

			[SpecialName]
			public void SetMaxRetries(int value)
			{
				this.maxRetries = value;
			}

			[SpecialName]
			public int GetRetryCount()
			{
				return this.retryCount;
			}

			[SpecialName]
			public void SetRetryCount(int value)
			{
				this.retryCount = value;
			}
		}

		public static void PostSyc(string toUrl, byte[] data, string logPath = "", string userAgent = "", string referer = "", int failRetry = 0, int retryed = 0)
		{
			Uri uri = new Uri(toUrl);
			Post.RetryWebClient client = new Post.RetryWebClient();
			client.SetMaxRetries(failRetry);
			client.SetRetryCount(retryed);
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
					if (client.GetRetryCount() < client.GetMaxRetries())
					{
						Post.RetryWebClient retryClient = client;
						int count = retryClient.GetRetryCount();
						retryClient.SetRetryCount(count + 1);
						Post.PostSyc(toUrl, data, logPath, userAgent, referer, failRetry, client.GetRetryCount());
					}
					else if (!string.IsNullOrEmpty(logPath))
					{
						File.AppendAllText(logPath, "\r\n提交数据失败：" + ex.Message);
					}
				}
			}).Start();
		}
	}
}
