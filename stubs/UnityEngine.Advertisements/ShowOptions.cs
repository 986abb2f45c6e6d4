// Stand-in for Unity Ads' ShowOptions (UnityEngine.Advertisements): holds the callback that receives the result of a show.
namespace UnityEngine.Advertisements
{
    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback { get; set; }
    }
}
