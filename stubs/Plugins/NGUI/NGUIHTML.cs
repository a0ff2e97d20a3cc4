// Replaces the NGUI HTML add-on's NGUIHTML: a small HTML text (<font>, <a href>, <b>, <br>, entities) built into its
// labels, with its links.
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class NGUIHTML : MonoBehaviour
{
	static readonly Regex sTag = new Regex("<(/?)([a-zA-Z]+)([^>]*)>");
	static readonly Regex sHref = new Regex("href\\s*=\\s*['\"]?([^'\"\\s>]*)");

	public int maxLineWidth = 0;
	public int mFontSize = 24;

	[SerializeField] string mHtml = "";
	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont;     // the font its labels print with

	// The text as it reads, without markup.
	public string text { get { return mText; } }

	// Setting the HTML makes the shown text and its children in order, in place of the ones an earlier text made: a
	// UILabel "Label<n>" in the html's font for each run of text out of links (each <br> a line lower), and one "Link<n>"
	// per link: its text's UILabel with an NGUILinkText and a UIButtonMessage that sends "onLinkClicked" (with the
	// link's object) to the NGUIDemo's mTarget on a click.
	public string html
	{
		get { return mHtml; }
		set
		{
			mHtml = value ?? "";
			Build();
		}
	}

	void Build()
	{
		for (int i = transform.childCount - 1; i >= 0; --i)
		{
			Transform child = transform.GetChild(i);
			if (mFont == null || child != mFont.transform) Object.Destroy(child.gameObject);
		}

		StringBuilder sb = new StringBuilder();
		string openHref = null;
		int linkStart = 0;
		int links = 0;
		int labels = 0;
		int line = 0;
		int pos = 0;
		foreach (Match m in sTag.Matches(mHtml))
		{
			string run = WebUtility.HtmlDecode(mHtml.Substring(pos, m.Index - pos));
			sb.Append(run);
			if (openHref == null && run.Length > 0) AddPart(new GameObject("Label" + labels++), run, line);
			pos = m.Index + m.Length;
			string tag = m.Groups[2].Value.ToLowerInvariant();
			bool closing = m.Groups[1].Value == "/";
			if (tag == "br")
			{
				sb.Append('\n');
				++line;
			}
			else if (tag == "a" && !closing)
			{
				Match href = sHref.Match(m.Groups[3].Value);
				openHref = href.Success ? href.Groups[1].Value : "";
				linkStart = sb.Length;
			}
			else if (tag == "a" && openHref != null)
			{
				AddLink(openHref, links++, sb.ToString(linkStart, sb.Length - linkStart), line);
				openHref = null;
			}
		}
		string last = WebUtility.HtmlDecode(mHtml.Substring(pos));
		sb.Append(last);
		if (last.Length > 0) AddPart(new GameObject("Label" + labels), last, line);
		mText = sb.ToString().Replace('\u00a0', ' ');
	}

	void AddLink(string href, int index, string text, int line)
	{
		GameObject go = new GameObject("Link" + index);
		go.AddComponent<NGUILinkText>().linkText = href;
		NGUIDemo demo = NGUITools.Find<NGUIDemo>(gameObject);
		UIButtonMessage button = go.AddComponent<UIButtonMessage>();
		button.target = demo != null ? demo.mTarget : null;
		button.functionName = "onLinkClicked";
		AddPart(go, text, line);
	}

	// Made apart and then put under this object, so nothing fills its fields as for a missing prefab.
	void AddPart(GameObject go, string text, int line)
	{
		UILabel label = go.AddComponent<UILabel>();
		label.font = mFont;
		label.text = text.Replace('\u00a0', ' ');
		go.transform.parent = transform;
		go.transform.localPosition = new Vector3(0f, -line * mFontSize, 0f);
		go.transform.localScale = Vector3.one;
	}
}
