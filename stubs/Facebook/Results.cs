// Stand-in for the Facebook SDK for Unity's result types (Facebook.Unity), written for this project from its callers.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }

        bool Cancelled { get; }

        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }

        IEnumerable<string> To { get; }
    }

    /// <summary>
    /// Unlike the SDK's, which are parsed from the raw response, these results are plain holders a
    /// caller fills in.
    /// </summary>
    internal class LoginResult : ILoginResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public AccessToken AccessToken { get; set; }
    }

    internal class AppRequestResult : IAppRequestResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public string RequestID { get; set; }
        public IEnumerable<string> To { get; set; }
    }
}
