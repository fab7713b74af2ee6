/*
 * Runs MailruSource against a local HttpListener that the static constructor starts once on a free
 * loopback port, pointing ADMAN_DOMAIN at it. A background thread answers each request with the
 * shared body field, or with 503 when body is null, sets a cookie, and stores the request's raw
 * URL and Cookie header in seen and cookie. Ask sets body, makes one request and steps engine
 * frames until OnSuccess or OnFail fires; the tests then check the parsed AdmanData or the fail
 * text. The shared static fields rely on tests not running in parallel, which EngineTest's
 * assembly attribute turns off.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Adman;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AdmanTests : EngineTest
	{
		class Parent : MonoBehaviour
		{
		}

		static readonly HttpListener Server = new HttpListener();
		static string body, seen, cookie;

		// MailruSource reads ADMAN_DOMAIN once per process: one port and one server for the class.
		static AdmanTests()
		{
			// Binding port 0 lets the OS pick a free loopback port; that listener is stopped right
			// away so HttpListener can take the same port.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			Environment.SetEnvironmentVariable("ADMAN_DOMAIN", "127.0.0.1:" + port);
			Server.Prefixes.Add("http://127.0.0.1:" + port + "/");
			Server.Start();
			new Thread(() =>
			{
				while (true)
				{
					// Requests are served one at a time; each reply uses body as it stands when
					// the request arrives, and seen and cookie keep only the latest request's
					// values.
					HttpListenerContext c = Server.GetContext();
					seen = c.Request.RawUrl;
					cookie = c.Request.Headers["Cookie"];
					c.Response.Headers.Add("Set-Cookie", "s=1; Path=/");
					// A null body gives an empty 503 reply, which ReplyWithoutJsonOrFailedLoad
					// expects to arrive as the fail text "503 Service Unavailable".
					if (body == null) c.Response.StatusCode = 503;
					byte[] b = Encoding.UTF8.GetBytes(body ?? "");
					c.Response.OutputStream.Write(b, 0, b.Length);
					c.Response.Close();
				}
			}) { IsBackground = true }.Start();
		}

		/// <summary>Serves reply, requests one ad and steps frames until it succeeds or fails.</summary>
		static (AdmanData data, string fail) Ask(string reply)
		{
			// Single quotes become double quotes so test JSON can be written inside C# strings; a
			// null reply stays null and so asks for a 503.
			body = reply?.Replace('\'', '"');
			AdmanData data = null;
			string fail = null;
			bool done = false;
			MailruSource source = new MailruSource(new GameObject("Ad").AddComponent<Parent>());
			source.OnSuccess += d => { data = d; done = true; };
			source.OnFail += m => { fail = m; done = true; };
			source.Request(new AdmanId(1, 7), new UserId("dev", null, "adv"), "p");
			// Frames are stepped on the test thread with a 1 ms sleep between them, for at most 5
			// s of wall time; the assert fails if neither event fired by then.
			for (Stopwatch w = Stopwatch.StartNew(); !done && w.ElapsedMilliseconds < 5000; Thread.Sleep(1)) EngineHost.Step();
			Assert.True(done);
			return (data, fail);
		}

		/// <summary>
		/// Ad("'src':'b'") yields
		/// {'sections':{'preroll':[{'src':'b'}]},'settings':{'preroll':{'statistics':[]}}} before
		/// Ask swaps the quotes.
		/// </summary>
		static string Ad(string ad, string stats = "") => "{'sections':{'preroll':[{" + ad + "}]},'settings':{'preroll':{'statistics':[" + stats + "]}}}";

		[Fact]
		public void RequestParsesServedAd()
		{
			var (ad, fail) = Ask(Ad("'src':'a.mp3','duration':15,'companionAds':[{'width':1,'height':1,'staticResource':'px'},{'width':'300','height':'250','staticResource':'box'},"
				+ "{'width':728,'height':90,'staticResource':'wide'}],'urlToNavigateOnClick':'click','adText':'Sale','allowSkip':'true','skipTime':5",
				"{'type':'start','url':'s0','pvalue':0}"));
			Assert.Null(fail);
			// The query carries AdmanId(1, 7) as site and zone, the first and third UserId values,
			// and the preview string.
			Assert.Equal("/web/?_SITEID=1&_SITEZONE=7&device_id=dev&advertising_id=adv&preview=p", seen);
			Assert.Equal("a.mp3", ad.sound.src);
			Assert.Equal(15, ad.sound.duration);
			Assert.Equal(("box", 300, 250), (ad.banner.src, ad.banner.width, ad.banner.height));
			Assert.Equal(("click", "Sale", true, 5.0), (ad.urlToNavigateOnClick, ad.adText, ad.settings.allowSkip, ad.settings.skipTime));
			Assert.Equal(new[] { "s0" }, ad.stats.urls["start"]);
			// The second request is expected to send back the cookie that the server's first reply
			// set.
			Ask(Ad("'src':'b'"));
			Assert.Equal("s=1", cookie);
		}

		[Fact]
		public void BannerIsLargestAfterFirstAndQuartilesReplaceType()
		{
			// The 900x900 first companion is expected to be skipped although it is the largest,
			// and 'first' to beat 'tie' at equal areas of 75000; progress at 25 and '50', and type
			// 'x' at 75, map to the quartile keys.
			AdmanData ad = Ask(Ad("'src':'a','companionAds':[{'width':900,'height':900,'staticResource':'zero'},{'width':300,'height':250,'staticResource':'first'},"
				+ "{'width':250,'height':300,'staticResource':'tie'},{'width':10,'height':10,'staticResource':'small'}]",
				"{'type':'progress','url':'q1','pvalue':25},{'type':'progress','url':'q2','pvalue':'50'},{'type':'x','url':'q3','pvalue':75},{'type':'complete','url':'c','pvalue':100}")).data;
			Assert.Equal("first", ad.banner.src);
			Assert.Equal(new[] { "q1" }, ad.stats.urls[AdmanStat.FirstQuartile]);
			Assert.Equal(new[] { "q2" }, ad.stats.urls[AdmanStat.SecondQuartile]);
			Assert.Equal(new[] { "q3" }, ad.stats.urls[AdmanStat.ThirdQuartile]);
			Assert.Equal(new[] { "c" }, ad.stats.urls["complete"]);
			Assert.Equal(4, ad.stats.urls.Count);
		}

		[Fact]
		public void MissingFieldsGiveDefaultsOrNoAd()
		{
			AdmanData ad = Ask(Ad("'src':'a'")).data;
			Assert.Equal(-1, ad.settings.skipTime);
			Assert.False(ad.settings.allowSkip);
			Assert.Null(ad.banner);
			// A single companion gives no banner, since the first one is always passed over.
			Assert.Null(Ask(Ad("'src':'a','companionAds':[{'width':5,'height':5,'staticResource':'x'}]")).data.banner);
			// An ad without src is expected to give neither data nor a fail message.
			Assert.Equal((null, null), Ask(Ad("'duration':5,'companionAds':[]")));
		}

		[Fact]
		public void ReplyWithoutJsonOrFailedLoad()
		{
			// Text with no JSON gives neither data nor fail, while broken JSON reports a failure.
			Assert.Equal((null, null), Ask("no ad today"));
			Assert.StartsWith("MailruSource, Request failed", Ask("{no json").fail);
			Assert.Equal((null, "503 Service Unavailable"), Ask(null));
		}
	}
}
