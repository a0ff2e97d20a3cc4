// Replaces the NGUI HTML add-on's NGUIHTML: a small HTML text (<font>, <a href>, <b>, <br>, entities) with its links.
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

	// The text as it reads, without markup.
	public string text { get { return mText; } }

	// Setting the HTML makes the shown text and one child "Link<n>" per link, in order: an NGUILinkText with a
	// UIButtonMessage that sends "onLinkClicked" (with the link's object) to the NGUIDemo's mTarget on a click.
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
			if (NGUITools.Find<NGUILinkText>(child.gameObject) != null) Object.Destroy(child.gameObject);
		}

		StringBuilder sb = new StringBuilder();
		string openHref = null;
		int links = 0;
		int pos = 0;
		foreach (Match m in sTag.Matches(mHtml))
		{
			sb.Append(WebUtility.HtmlDecode(mHtml.Substring(pos, m.Index - pos)));
			pos = m.Index + m.Length;
			string tag = m.Groups[2].Value.ToLowerInvariant();
			bool closing = m.Groups[1].Value == "/";
			if (tag == "br") sb.Append('\n');
			else if (tag == "a" && !closing)
			{
				Match href = sHref.Match(m.Groups[3].Value);
				openHref = href.Success ? href.Groups[1].Value : "";
			}
			else if (tag == "a" && openHref != null)
			{
				AddLink(openHref, links++);
				openHref = null;
			}
		}
		sb.Append(WebUtility.HtmlDecode(mHtml.Substring(pos)));
		mText = sb.ToString().Replace('\u00a0', ' ');
	}

	// Made apart and then put under this object, so nothing fills its fields as for a missing prefab.
	void AddLink(string href, int index)
	{
		GameObject go = new GameObject("Link" + index);
		go.AddComponent<NGUILinkText>().linkText = href;
		NGUIDemo demo = NGUITools.Find<NGUIDemo>(gameObject);
		UIButtonMessage button = go.AddComponent<UIButtonMessage>();
		button.target = demo != null ? demo.mTarget : null;
		button.functionName = "onLinkClicked";
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
	}
}
