/*
 * Shows the client's guild list as rows in a UIGrid, ten rows at a time. setGuildListData copies
 * Global.mInterClient.mGuildList into arr, Remix_paixu orders it, and ReGrid builds the first
 * page; Update then appends further pages as the scroll bar reaches its end. The *_paixu methods
 * re-sort arr in place and rebuild from page one. While rows are built, DUQUZHONG is shown and
 * mDragPanel is disabled until the grid has been repositioned. GuildSearch replaces the rows with
 * name matches and sets IsSearch, which halts paging until the next ReGrid.
 */
using UnityEngine;
using InterMsg;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class GuildList : MonoBehaviour {
	
	/// <summary>
	/// Rows per page, used by ReGrid and Update to split arr. For example, 25 guilds give index 2
	/// and pages of rows 0–9, 10–19 and 20–24.
	/// </summary>
	const int pagenum = 10;        //分页大小
	public GameObject GuildListItem;
	public GameObject GuildListPref;
	/// <summary>
	/// Guild rows in display order; every sort reorders it in place, and ReGrid, Update and
	/// GuildSearch all read from it.
	/// </summary>
	List<GuildType> arr = new List<GuildType>();
	/// <summary>
	/// Shown while rows are being built and hidden once the grid has been repositioned; it is set
	/// through init, which must run before any list is built.
	/// </summary>
	GameObject DUQUZHONG;
	
	public UIScrollBar mScrollBar;
	/// <summary>
	/// Stays true until Update finds no rows left to append, then stays false until ReGrid resets
	/// it.
	/// </summary>
	public bool isLastPage = true;
	/// <summary>
	/// Number of extra pages Update has appended after the first page.
	/// </summary>
	private int PullCount = 0;
	/// <summary>
	/// True while search results are shown, which blocks paging in Update.
	/// </summary>
	private bool IsSearch = false;
	
	/// <summary>
	/// Sort direction toggles: 1 means the next click sorts descending and 0 means ascending. Each
	/// starts at 1, so the first click on a column sorts descending, and each column toggles on its
	/// own.
	/// </summary>
	int namecom = 1;
	int levelcom = 1;
	int fanrongcom = 1;
	int renshucom = 1;
	/// <summary>
	/// Count of full pages, arr.Count / pagenum, set by ReGrid; it stays -1 before the first build,
	/// which keeps Update from paging.
	/// </summary>
	int index = -1;
	
	public UIDraggablePanel mDragPanel;
	
	//==========================================================
	//初始化
	//==========================================================
	public void init(GameObject target){
		DUQUZHONG = target;
	}
	
	//检查主角的公会职位是否为101
	public bool checkInReqGuild()
	{
		// True only when the main character's mGuildTitle equals 101.
		if(((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle==101){
			return true;
		}
		return false;
	}
	
	//加载数据
	public void setGuildListData(){
		IsSearch = false;
		clearGuildListData();//加载公会数据之前先清空公会列表数据
		// Destroy takes effect at the end of the frame, so setData runs after a short Invoke
		// delay, once the old rows are gone.
		Invoke("setData",0.01f);
	}
	
	//加入工会列表数据到本地公会列表里
	public void setData(){
		// arr is rebuilt from scratch on each load, so any earlier sort order and Paiming values
		// are dropped.
		arr.Clear();
		Dictionary<string,InterGuild> arr2 = Global.mInterClient.mGuildList;
		// Dictionary enumeration gives no defined order; Remix_paixu sets the order afterwards.
		foreach(InterGuild gl in arr2.Values)
		{
			arr.Add(
				new GuildType(gl.mName,
							  gl.mLevel,
							  gl.mDonation,
							  gl.mMemberNumber,
							  gl.Member_Max,
							  0,
							  gl.mMasterName));
		}
		Remix_paixu();
	}
	
	//清空加载的公会列表数据
	public void clearGuildListData(){
		foreach(Transform tt in GuildListItem.transform)
		{
			Destroy(tt.gameObject);
		}
		// Repositions the grid after the rows are destroyed; the destroyed children still exist
		// until the frame ends.
		GuildListItem.GetComponent<UIGrid>().repositionNow = true;
		GuildListItem.GetComponent<UIGrid>().Reposition ();
	}
	
	//加载公会列表数据后重新给公会排列
	void Remix_paixu()
	{
		// Bubble sort into descending Level, then Fanrong, then Renshu. A pair tied on all three
		// is never swapped, so it keeps its copy order. Example: (Level 3, Fanrong 50) ahead of
		// (3, 80) matches the second branch and is swapped, so 80 comes first.
		for(int i=0;i<arr.Count-1;i++)
		{
			for(int j=0;j<arr.Count-i-1;j++)
			{
				//等级
				if(arr[j].Level < arr[j+1].Level)
				{
					GuildType temp = arr[j];
					arr[j] = arr[j+1];
						arr[j+1] = temp;
				}
				//繁荣度
				else if(arr[j].Level == arr[j+1].Level && arr[j].Fanrong < arr[j+1].Fanrong)
				{
					GuildType temp = arr[j];
					arr[j] = arr[j+1];
						arr[j+1] = temp;
				}
				//人数
				else if(arr[j].Level == arr[j+1].Level && arr[j].Fanrong == arr[j+1].Fanrong && arr[j].Renshu < arr[j+1].Renshu)
				{
					GuildType temp = arr[j];
					arr[j] = arr[j+1];
						arr[j+1] = temp;
				}
			}
		}
		clearGuildListData ();
		// Rows are cleared, then rebuilt after a delay, so the new rows appear without the
		// destroyed ones.
		Invoke("ReGrid",0.01f);
	}
	
		//按名排序
	void name_paixu()
	{
		// Each call flips namecom and sorts the opposite way from the previous call; the Level,
		// Fanrong and Renshu methods follow the same toggle pattern with their own fields.
		switch(namecom)
		{
		case 0:
			namecom = 1;
			arr.Sort(new GuildComparerUp(GuildComparerUp.ComparerType.Name));
			break;
		case 1:
			namecom = 0;
			arr.Sort(new GuildComparerDown(GuildComparerDown.ComparerType.Name));
			break;			
		}
		clearGuildListData ();
		Invoke("ReGrid",0.01f);
	}
	
	//按等级排序
	void dengji_paixu()
	{
		switch(levelcom)
		{
		case 0:
			levelcom = 1;
			arr.Sort(new GuildComparerUp(GuildComparerUp.ComparerType.Level));
			break;
		case 1:
			levelcom = 0;
			arr.Sort(new GuildComparerDown(GuildComparerDown.ComparerType.Level));
			break;			
		}
		clearGuildListData ();
		Invoke("ReGrid",0.01f);
	}
	
	//按繁荣度排序
	void fanrong_paixu()
	{
		switch(fanrongcom)
		{
		case 0:
			fanrongcom = 1;
			arr.Sort(new GuildComparerUp(GuildComparerUp.ComparerType.Fanrong));
			break;
		case 1:
			fanrongcom = 0;
			arr.Sort(new GuildComparerDown(GuildComparerDown.ComparerType.Fanrong));
			break;			
		}
		clearGuildListData ();
		Invoke("ReGrid",0.01f);
	}
	
	//按人数排序
	void renshu_paixu()
	{
		switch(renshucom){
		case 0:
			renshucom = 1;
			arr.Sort(new GuildComparerUp(GuildComparerUp.ComparerType.Renshu));
			break;
		case 1:
			renshucom = 0;
			arr.Sort(new GuildComparerDown(GuildComparerDown.ComparerType.Renshu));
			break;			
		}
		clearGuildListData ();
		Invoke("ReGrid",0.01f);
	}
	
	public void ReGrid(){
		// Full pages in arr: 25 guilds give 2 and 9 guilds give 0.
		index = arr.Count/pagenum;
		// Paging state is reset so Update starts appending again from the second page, even after
		// a search.
		PullCount = 0;
		IsSearch = false;
		isLastPage = true;
		//显示所有
		if(index==0)
		{
			// Fewer than pagenum guilds: every row is built here at once, and Update never pages
			// because index is 0.
			DUQUZHONG.SetActive(true);
			mDragPanel.enabled=false;
			for(int i=0;i<arr.Count;i++)
			{
				GameObject go = (GameObject)Instantiate(GuildListPref);
				go.name = "NO."+(i+1);
				//添加父级 设置偏移量为0
				go.transform.parent = GuildListItem.transform;
				go.transform.localScale = Vector3.one;
				// Keeps the prefab's x and y and sets z to -1.
				go.transform.localPosition = new Vector3(go.transform.localPosition.x,go.transform.localPosition.y,-1);
				
				guildData data = go.GetComponent<guildData>();
				// Hands this list's GameObject to the row.
				data.init (gameObject);

				
				int num = i;
			// The first three positions get the tiao_1 to tiao_3 backgrounds and show TIP; all
			// other rows get ptk_zhong with TIP hidden.
			switch (num) {
			case 0:
					data.BG1.spriteName = "tiao_1";
					data.BG2.spriteName = "tiao_1";
					data.TIP.gameObject.SetActive (true);
				break;
			case 1:
					data.BG1.spriteName = "tiao_2";
					data.BG2.spriteName = "tiao_2";
					data.TIP.gameObject.SetActive (true);
				break;
			case 2:
					data.BG1.spriteName = "tiao_3";
					data.BG2.spriteName = "tiao_3";
					data.TIP.gameObject.SetActive (true);
				break;
			default:
					data.BG1.spriteName = "ptk_zhong";
					data.BG2.spriteName = "ptk_zhong";
					data.TIP.gameObject.SetActive (false);
				break;
				}


			// Writes the 1-based rank into the shared GuildType, which GuildSearch later reads to
			// choose the row background.
			arr[i].Paiming = data.PAIMING = num = i+1;
			data.mGuildName = data.GUILDNAME.text = arr[i].Name;
			// Shows members as Renshu/MaxRenshu, for example 12/30.
			data.GUILDNUMB.text = arr[i].Renshu.ToString()+"/"+ arr[i].MaxRenshu.ToString();
			data.GUILDFANRONG.text = arr [i].Fanrong.ToString ();
			data.GUILDLEVEL.text = arr [i].Level.ToString ();
			data.GUILDHUIZHANG.text = arr[i].Mastername;

			//公会名称 删除区服
			Regex regex = new Regex(@"【(.*?)区】");			
			// Strips the zone tag matched by the regex, so 【3区】Foo becomes Foo; Replace removes
			// every occurrence of the first match's text.
			Match match = regex.Match(arr[i].Mastername);
			// An empty match value means no tag was found, and the raw text set above stays.
			if(match!=null && match.Value != string.Empty)
			{							
				data.GUILDHUIZHANG.text = arr[i].Mastername.Replace(match.Value, string.Empty);
			}
			
			match = regex.Match(arr[i].Name);
			if(match!=null && match.Value != string.Empty)
			{							
				data.GUILDNAME.text = arr[i].Name.Replace(match.Value, string.Empty);
			}
			}
			
			GuildListItem.GetComponent<UIGrid>().repositionNow = true;
			GuildListItem.GetComponent<UIGrid>().Reposition ();	
			DUQUZHONG.SetActive(false);
			mDragPanel.enabled=true;
		}
		else 
		{
			// Ten or more guilds: only the first pagenum rows are built here, and Update appends
			// the rest.
			DUQUZHONG.SetActive(true);
			mDragPanel.enabled=false;
			// The same row-filling steps recur in ReGrid, Update and GuildSearch, so a change to
			// row layout must be made in each.
			for(int i=0;i<pagenum;i++)
			{
				GameObject go = (GameObject)Instantiate(GuildListPref);
				go.name = "NO."+(i+1);
				//添加父级 设置偏移量为0
				go.transform.parent = GuildListItem.transform;
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = new Vector3(go.transform.localPosition.x,go.transform.localPosition.y,-1);
				
				guildData data = go.GetComponent<guildData>();
				data.init (gameObject);
				
				int num = i;
			switch (num) {
			case 0:
					data.BG1.spriteName = "tiao_1";
					data.BG2.spriteName = "tiao_1";
					data.TIP.gameObject.SetActive (true);
				break;
			case 1:
					data.BG1.spriteName = "tiao_2";
					data.BG2.spriteName = "tiao_2";
					data.TIP.gameObject.SetActive (true);
				break;
			case 2:
					data.BG1.spriteName = "tiao_3";
					data.BG2.spriteName = "tiao_3";
					data.TIP.gameObject.SetActive (true);
				break;
			default:
					data.BG1.spriteName = "ptk_zhong";
					data.BG2.spriteName = "ptk_zhong";
					data.TIP.gameObject.SetActive (false);
				break;
				}


				arr[i].Paiming = data.PAIMING = num = i+1;
			data.mGuildName = data.GUILDNAME.text = arr[i].Name;
			data.GUILDNUMB.text =  arr[i].Renshu.ToString()+"/"+ arr[i].MaxRenshu.ToString();
			data.GUILDFANRONG.text = arr [i].Fanrong.ToString ();
			data.GUILDLEVEL.text = arr [i].Level.ToString ();
			data.GUILDHUIZHANG.text = arr[i].Mastername;

			//公会名称 删除区服
			Regex regex = new Regex(@"【(.*?)区】");			
			Match match = regex.Match(arr[i].Mastername);
			if(match!=null && match.Value != string.Empty)
			{							
				data.GUILDHUIZHANG.text = arr[i].Mastername.Replace(match.Value, string.Empty);
			}
			
			match = regex.Match(arr[i].Name);
			if(match!=null && match.Value != string.Empty)
			{							
				data.GUILDNAME.text = arr[i].Name.Replace(match.Value, string.Empty);
			}
			}
			
			GuildListItem.GetComponent<UIGrid>().repositionNow = true;
			GuildListItem.GetComponent<UIGrid>().Reposition ();	
			DUQUZHONG.SetActive(false);
			mDragPanel.enabled=true;
		}
	}
	
	void Update(){
		// Pages only when the scroll bar is at its end, paging is not finished, no search is
		// shown, and arr holds at least one full page.
		if (mScrollBar.scrollValue > 0.99f && isLastPage == true&& IsSearch == false&& index>0) {
			//显示随后的10个
			if (PullCount < index - 1) {
				
				// While full pages remain, the next one is appended; with PullCount 0, rows 10 to
				// 19 are added.
				DUQUZHONG.SetActive(true);
				mDragPanel.enabled=false;
				// Row indices run from (PullCount+1)*pagenum to (PullCount+2)*pagenum - 1.
				for (int i = (PullCount + 1) * pagenum; i < (PullCount + 2) * pagenum; i++) {
					
					GameObject go = (GameObject)Instantiate (GuildListPref);
					go.name = "NO." + (i + 1);
					//添加父级 设置偏移量为0
					go.transform.parent = GuildListItem.transform;
					go.transform.localScale = Vector3.one;
				go.transform.localPosition = new Vector3 (go.transform.localPosition.x, go.transform.localPosition.y, -1);
					
					guildData data = go.GetComponent<guildData>();
					data.init (gameObject);
					
					int num = i;
				// These rows start at index 10 or later, so only the default background applies
				// here.
				switch (num) {
				case 0:
					data.BG1.spriteName = "tiao_1";
					data.BG2.spriteName = "tiao_1";
					data.TIP.gameObject.SetActive (true);
					break;
				case 1:
					data.BG1.spriteName = "tiao_2";
					data.BG2.spriteName = "tiao_2";
					data.TIP.gameObject.SetActive (true);
					break;
				case 2:
					data.BG1.spriteName = "tiao_3";
					data.BG2.spriteName = "tiao_3";
					data.TIP.gameObject.SetActive (true);
					break;
				default:
					data.BG1.spriteName = "ptk_zhong";
					data.BG2.spriteName = "ptk_zhong";
					data.TIP.gameObject.SetActive (false);
					break;
				}

				arr[i].Paiming = data.PAIMING = num = i+1;
				data.mGuildName = data.GUILDNAME.text = arr[i].Name;
				data.GUILDNUMB.text =  arr[i].Renshu.ToString()+"/"+ arr[i].MaxRenshu.ToString();
				data.GUILDFANRONG.text = arr [i].Fanrong.ToString ();
				data.GUILDLEVEL.text = arr [i].Level.ToString ();
				data.GUILDHUIZHANG.text = arr[i].Mastername;

				//公会名称 删除区服
				Regex regex = new Regex(@"【(.*?)区】");			
				Match match = regex.Match(arr[i].Mastername);
				if(match!=null && match.Value != string.Empty)
				{							
					data.GUILDHUIZHANG.text = arr[i].Mastername.Replace(match.Value, string.Empty);
				}
				
				match = regex.Match(arr[i].Name);
				if(match!=null && match.Value != string.Empty)
				{							
					data.GUILDNAME.text = arr[i].Name.Replace(match.Value, string.Empty);
				}
				}
				
				GuildListItem.GetComponent<UIGrid>().repositionNow = true;
				GuildListItem.GetComponent<UIGrid>().Reposition ();
				DUQUZHONG.SetActive(false);
				mDragPanel.enabled=true;
				// Counts the appended page so the next pull moves on by one page.
				PullCount++;
			}
			
			//如果是最后不足10个也显示出来
			else if (PullCount == index - 1) {
				// Last pull: appends the partial tail from index*pagenum to the end. With 25
				// guilds that is rows 20 to 24; with exactly 10 or 30 guilds no rows are added,
				// but PullCount still advances.
				DUQUZHONG.SetActive(true);
				mDragPanel.enabled=false;
				for (int i = index * pagenum; i < arr.Count; i++) {
					
					GameObject go = (GameObject)Instantiate (GuildListPref);
					go.name = "NO." + (i + 1);
					//添加父级 设置偏移量为0
					go.transform.parent = GuildListItem.transform;
					go.transform.localScale = Vector3.one;
				go.transform.localPosition = new Vector3 (go.transform.localPosition.x, go.transform.localPosition.y, -1);
					
					guildData data = go.GetComponent<guildData>();
					data.init (gameObject);
					
					int num = i;
				switch (num) {
				case 0:
					data.BG1.spriteName = "tiao_1";
					data.BG2.spriteName = "tiao_1";
					data.TIP.gameObject.SetActive (true);
					break;
				case 1:
					data.BG1.spriteName = "tiao_2";
					data.BG2.spriteName = "tiao_2";
					data.TIP.gameObject.SetActive (true);
					break;
				case 2:
					data.BG1.spriteName = "tiao_3";
					data.BG2.spriteName = "tiao_3";
					data.TIP.gameObject.SetActive (true);
					break;
				default:
					data.BG1.spriteName = "ptk_zhong";
					data.BG2.spriteName = "ptk_zhong";
					data.TIP.gameObject.SetActive (false);
					break;
				}

				arr[i].Paiming = data.PAIMING = num = i+1;
				data.mGuildName = data.GUILDNAME.text = arr[i].Name;
				data.GUILDNUMB.text =  arr[i].Renshu.ToString()+"/"+ arr[i].MaxRenshu.ToString();
				data.GUILDFANRONG.text = arr [i].Fanrong.ToString ();
				data.GUILDLEVEL.text = arr [i].Level.ToString ();
				data.GUILDHUIZHANG.text = arr[i].Mastername;
				
				//公会名称 删除区服
				Regex regex = new Regex(@"【(.*?)区】");			
				Match match = regex.Match(arr[i].Mastername);
				if(match!=null && match.Value != string.Empty)
				{							
					data.GUILDHUIZHANG.text = arr[i].Mastername.Replace(match.Value, string.Empty);
				}
				
				match = regex.Match(arr[i].Name);
				if(match!=null && match.Value != string.Empty)
				{							
					data.GUILDNAME.text = arr[i].Name.Replace(match.Value, string.Empty);
				}
				}
				
				GuildListItem.GetComponent<UIGrid>().repositionNow = true;
				GuildListItem.GetComponent<UIGrid>().Reposition ();
				DUQUZHONG.SetActive(false);
				mDragPanel.enabled=true;
				PullCount++;
			} else {
				// Nothing is left, so isLastPage turns false and Update stops paging until ReGrid
				// resets it.
				isLastPage = false;
			}
			
			
		}
	}
	
	#region 公会搜索，temp表示参数
	/// <summary>
	/// 公会搜索，temp表示参数
	/// </summary>
	public void GuildSearch(string temp)
	{
		// Blocks Update paging while results are shown; ReGrid clears it.
		IsSearch = true;
		clearGuildListData ();
		List<GuildType> nameTemp = new List<GuildType> ();
		foreach (GuildType item in arr) {
			// Case-sensitive substring test on the full Name, zone tag included; results keep
			// arr's current sort order and are not paged.
			if(item.Name.Contains(temp)){
				nameTemp.Add(item);	
			}
		}
		DUQUZHONG.SetActive(true);
		for (int i = 0; i < nameTemp.Count; i++) {
			
			GameObject go = (GameObject)Instantiate (GuildListPref);
			//添加父级 设置偏移量为0
			go.transform.parent = GuildListItem.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3 (go.transform.localPosition.x, go.transform.localPosition.y, -1);
			
			guildData data = go.GetComponent<guildData>();
			data.init (gameObject);
			
			// The rank comes from Paiming, written when the row was shown in the list, so the top
			// cases here are 1 to 3 rather than 0 to 2.
			int num = nameTemp[i].Paiming;
			switch(num)
			{
			case 1:
				data.BG1.spriteName = "tiao_1";
				data.BG2.spriteName = "tiao_1";
				data.TIP.gameObject.SetActive(true);
				break;
			case 2:
				data.BG1.spriteName = "tiao_2";
				data.BG2.spriteName = "tiao_2";
				data.TIP.gameObject.SetActive(true);
				break;
			case 3:
				data.BG1.spriteName = "tiao_3";
				data.BG2.spriteName = "tiao_3";
				data.TIP.gameObject.SetActive(true);
				break;
			default:
				data.BG1.spriteName = "ptk_zhong";
				data.BG2.spriteName = "ptk_zhong";
				data.TIP.gameObject.SetActive(false);
				break;
			}
			
			data.mGuildName = data.GUILDNAME.text = nameTemp[i].Name;
			data.GUILDNUMB.text = nameTemp[i].Renshu.ToString ();
			data.GUILDFANRONG.text = nameTemp [i].Fanrong.ToString ();
			data.GUILDHUIZHANG.text = nameTemp [i].Mastername;
			
			//公会名称 删除区服
			Regex regex = new Regex(@"【(.*?)区】");			
			Match match = regex.Match(nameTemp[i].Mastername);
			if(match!=null && match.Value != string.Empty)
			{							
				data.GUILDHUIZHANG.text = nameTemp[i].Mastername.Replace(match.Value, string.Empty);
			}
			
			match = regex.Match(nameTemp[i].Name);
			if(match!=null && match.Value != string.Empty)
			{							
				data.GUILDNAME.text = nameTemp[i].Name.Replace(match.Value, string.Empty);
			}
		}
		
		DUQUZHONG.SetActive(false);
		// Repositions after a short delay, once the destroyed rows are gone.
		Invoke("Reposition",0.01f);
	}
	#endregion
	
	void Reposition()
	{
		GuildListItem.GetComponent<UIGrid>().repositionNow = true;
		GuildListItem.GetComponent<UIGrid>().Reposition ();		
	}
	
	//发送加入公会请求
	void JoinReq(string name)
	{
		// Forwards the guild name to the Guild component two levels up the hierarchy, so that
		// ancestor must carry one.
		gameObject.transform.parent.parent.GetComponent<Guild>().CheckReq(name);
	}
	
	void CancelReq()
	{
		// Plays the click sound before sending the leave request.
		PlaySound();
		Global.mInterClient.LeaveGuild();//发送退出公会请求
	}
	
	void queding()
	{
		// Only plays the click sound.
		PlaySound();
	}
	
	//点击音效
	void PlaySound()
	{
		Global.OpenCloseSound();
	}
}
