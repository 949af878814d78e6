/*
 * Options for showing an ad: a callback receiving the ShowResult, a gamer id string, and an
 * obsolete pause flag.
 */
namespace UnityEngine.Advertisements
{
	public class ShowOptions
	{
		[System.Obsolete("ShowOptions.pause is no longer supported and does nothing, video ads will always pause the game")]
		public bool pause { get; set; }

		public System.Action<ShowResult> resultCallback { get; set; }

		public string gamerSid { get; set; }
	}
}
