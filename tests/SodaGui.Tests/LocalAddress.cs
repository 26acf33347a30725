/*
 * Lets tests answer web requests to the localhost prefix from memory. Register makes
 * WebRequest.Create return a LocalRequest for those URIs. Each request looks up its absolute URI
 * in the static Responses dictionary and returns the body as a LocalResponse. A URI with no entry
 * throws WebException with ConnectFailure. Responses is static, so entries added by one test stay
 * visible to later tests.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using Xunit;

namespace SodaGui.Tests
{
    /// <summary>
    /// コンフィグの仮アドレス http://localhost/ への要求に、テストが用意した内容で応える (ネットワークには出ない)。
    /// 内容がないアドレスは接続失敗になる。
    /// </summary>
    internal sealed class LocalAddress : IWebRequestCreate
    {
        /// <summary>
        /// Keys are compared with Uri.AbsoluteUri, so a test must store the URI in that normalized
        /// form.
        /// </summary>
        public static readonly ConcurrentDictionary<string, string> Responses = new ConcurrentDictionary<string, string>();
        private static bool registered;

        public static void Register()
        {
            // RegisterPrefix returns false when the prefix already has a creator. The flag makes
            // repeat calls skip registration, and the assert fails if the first registration did
            // not succeed.
            if (!registered)
            {
                registered = WebRequest.RegisterPrefix("http://localhost/", new LocalAddress());
            }
            Assert.True(registered);
        }

        public WebRequest Create(Uri uri)
        {
            return new LocalRequest(uri);
        }

        private sealed class LocalRequest : WebRequest
        {
            private readonly Uri uri;

            public LocalRequest(Uri uri)
            {
                this.uri = uri;
            }

            public override Uri RequestUri => uri;
            public override string Method { get; set; } = "GET";
            public override int Timeout { get; set; }
            public override IWebProxy Proxy { get; set; } = new WebProxy();

            public override WebResponse GetResponse()
            {
                string body;
                // The lookup happens on each GetResponse, so a response added after the request
                // was created is still found.
                if (!Responses.TryGetValue(uri.AbsoluteUri, out body))
                {
                    throw new WebException("No response is prepared for " + uri, WebExceptionStatus.ConnectFailure);
                }
                return LocalResponse.Create(Encoding.UTF8.GetBytes(body));
            }
        }

        /// <summary>
        /// 応答 (呼び出し側が HttpWebResponse にキャストするため、その派生型。基底のコンストラクタは通さずに作る)
        /// </summary>
        private sealed class LocalResponse : HttpWebResponse
        {
            private byte[] body;

#pragma warning disable CS0618
            /// <summary>
            /// This constructor only satisfies the base class; Create does not call it.
            /// </summary>
            private LocalResponse(SerializationInfo info, StreamingContext context) : base(info, context)
            {
            }
#pragma warning restore CS0618

            public static LocalResponse Create(byte[] body)
            {
                // GetUninitializedObject runs no constructor, so only body is set. Every member a
                // caller reads is overridden below, so none of them depends on base state that was
                // never initialized.
                var response = (LocalResponse)FormatterServices.GetUninitializedObject(typeof(LocalResponse));
                response.body = body;
                return response;
            }

            public override string StatusDescription => "OK";
            public override long ContentLength => body.Length;
            /// <summary>
            /// Each call wraps the same bytes in a new stream, so the body can be read more than
            /// once.
            /// </summary>
            public override Stream GetResponseStream() => new MemoryStream(body);
            /// <summary>
            /// Close and Dispose do nothing, so closing the response never reaches the
            /// uninitialized base object.
            /// </summary>
            public override void Close() { }
            protected override void Dispose(bool disposing) { }
        }
    }
}
