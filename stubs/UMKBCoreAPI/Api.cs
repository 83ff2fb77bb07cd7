// Stand-in for UMKBCoreAPI, the knowledge-base core's client library: the access keys and the web
// client. The core server can't be had here, so UmkbApiWeb only keeps what it was made with and
// makes no network call.
namespace UMKBCoreAPI.Api.Keys
{
    public class MainKeys
    {
        public KeysUmkb Umkb { get; set; }
        public KeysAnj Anj { get; set; }
    }

    public class KeysUmkb
    {
        public string GetSemantic { get; set; }
        public string GetName { get; set; }
        public string GetValue { get; set; }
    }

    public class KeysAnj
    {
        public string SearchConceptList { get; set; }
    }
}

namespace UMKBCoreAPI.Interfaces
{
    public interface IUmkbApiInterface
    {
    }
}

namespace UMKBCoreAPI.Api
{
    using UMKBCoreAPI.Api.Keys;
    using UMKBCoreAPI.Interfaces;

    public class UmkbApiWeb : IUmkbApiInterface
    {
        public UmkbApiWeb(MainKeys keys, string uri)
        {
            Keys = keys;
            Uri = uri;
        }

        public UmkbApiWeb(string uri)
        {
            Uri = uri;
        }

        public MainKeys Keys { get; }
        public string Uri { get; }
    }
}
