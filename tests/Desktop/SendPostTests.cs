using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using Xunit;

namespace SolteVex.Tests.Desktop
{
    /// <summary>
    /// SendPost as the version list (UpgradeClass.GetRemoteWebVersionByHttp) uses it: the form is
    /// posted to the site update gateway (AppConfig.SiteUpDateUrl, the cloud stand-in) and XmlDoc is
    /// polled until the answer is in.
    /// </summary>
    public class SendPostTests
    {
        [Fact]
        public void PollingWaitsForTheGatewaysAnswer()
        {
            SolteVex.Tests.MessageClient.CloudFixture.Start();
            SortedDictionary<string, string> data = new SortedDictionary<string, string>();
            data.Add("action", "402");
            data.Add("site_id", "20001");
            data.Add("user_id", "10001");
            data.Add("expire_time", DateTime.Now.ToString("yyyyMMddhhmmss"));
            SendPost post = new SendPost();

            post.SendPostInfo(data, AppConfig.SiteUpDateUrl, SendPost.PayConfig_Key, 10000);
            XmlDocument answer = null;
            // As the callers: the first document XmlDoc gives is taken as the answer.
            for (int i = 0; i < 30 && (answer = post.XmlDoc) == null; i++)
            {
                Thread.Sleep(100);
            }

            Assert.Equal("0", answer.SelectSingleNode("eplus/head/result").InnerText);
        }
    }
}
