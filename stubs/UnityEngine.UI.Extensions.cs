// Stand-in for the UI Extensions package's HorizontalScrollSnap (UnityEngine.UI.Extensions): plain, for running the
// game's scripts on .NET. Pages are the children of the ScrollRect's content.
namespace UnityEngine.UI.Extensions {
	[RequireComponent(typeof(ScrollRect))]
	public class HorizontalScrollSnap : MonoBehaviour {
		public int CurrentPage { get; private set; }

		// Shows page `page`: the content moves so that child `page` sits at the content's origin.
		public void SetPage(int page) {
			var content = GetComponent<ScrollRect>().content;
			if (content == null || content.childCount == 0) { CurrentPage = page; return; }
			CurrentPage = Mathf.Clamp(page, 0, content.childCount - 1);
			content.anchoredPosition = new Vector2(-content.GetChild(CurrentPage).localPosition.x, content.anchoredPosition.y);
		}
	}
}
