/*
 * Runs an on-screen skill wheel: three button layers on one panel, of which a 90-degree spin
 * brings one into view, plus extra slots, all held in ButtonTrans. Each slot's id, type, position
 * and icon are written as semicolon-separated groups of four integers to a text file named after
 * the main character, and read back through Init, waitLoadSet, loadSet and loadSets. Dropping
 * something on a slot goes through checkTrans, and a flying effect ends in FlyOver;
 * helper_removeButton keeps the id out of its first other slot, and saveSet runs after these
 * changes. Choosing a skill's priority slot runs ShowSkillSelect, then ReadySkillSelect, then
 * EntherSkillSelect. Panel_z, Panel_stat and RotaryStatus are shared by the turn methods and must
 * change together.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using InterMsg;

/// <summary>
/// 旋转控制器
/// 所有的按钮都是按照顺时针的顺序（正）
/// </summary>
public class RotaryContrillers : MonoBehaviour {
	
	/// <summary>
	/// Index into ButtonTrans that checkTrans refills with NORMAL_ATTACK_ID whenever it is left
	/// empty, so the list needs at least eleven entries.
	/// </summary>
	const int BIG_CIRCLE_INDEX = 10;
	/// <summary>
	/// Id put into the big slot and, by SelectRotary, into the last slot; also the upper bound on
	/// item positions when the fly stone is looked for.
	/// </summary>
	const int NORMAL_ATTACK_ID = 100;
	
	/// <summary>
	/// Cycles through 0, 1, 2: raised by an Up turn and by ChangeJoyDir going Left to Right,
	/// lowered by the opposite moves, and wrapped at both ends.
	/// </summary>
	private int Panel_stat;         //当前玩家队伍
	/// <summary>
	/// Built up in steps of 90 and reset to 0 once its absolute value reaches 360, so it stays in
	/// -270..270.
	/// </summary>
	private float Panel_z;          //当前四板的Z轴
	public  LeftTopController _LeftTopController;
	
	public enum Dir{
		Left = 0,
		Right
	}
	
	public Transform ButtonRotary_1,ButtonRotary_2,ButtonRotary_3;      //对应界面上的按钮层
	public UISprite Title_1,Title_2,Title_3;                            //对应界面上的文本Title
	public Shader button_shader;
	
	private float touch_x;                               //记录点击坐标
	private float touch_y;
	/// <summary>
	/// Order matters: CheckVacancy searches 0-2, 3-5 and 6-8, index 10 is the big slot, Count-2
	/// takes the fly stone and Count-1 gets the normal attack by default.
	/// </summary>
	public List<RotaryButton> ButtonTrans = new List<RotaryButton>();  //矩形的左下角开始顺时针排列
	/// <summary>
	/// Runs 1..3 and chooses the visible layer in HideRotary: 1 shows layer 1, 2 shows layer 3, 3
	/// shows layer 2.
	/// </summary>
	public int RotaryStatus = 1;
	/// <summary>
	/// Filled in ShowSkillSelect with one clone of ReadyEffect per button and emptied in
	/// EntherSkillSelect.
	/// </summary>
	private List<GameObject> ReadyEffectArr = new List<GameObject>();//技能优先级网格

	public Texture2D MinMask,MaxMask;

	/// <summary>
	/// Static, so one value is shared by every instance; beginReadySkill sets it back to false.
	/// </summary>
	public static bool isAllTargetReady=false;                    //Boss三连击
	public int ReadyButtonID;
	public GameObject ReadyEffect;
	public GameObject DownSprite,UpSprite,ringEffect;
	public GameObject livenessButton;
	public GameObject SpecialButton;
	/// <summary>
	/// Static and starts as Left, the enum's zero value; only ChangeJoyDir switches it.
	/// </summary>
	public static Dir JoyDir;
	public GameObject AttackButton;
	/// <summary>
	/// Filled with Add in Start, which throws on a repeated key, so each new entry needs a key not
	/// yet used.
	/// </summary>
	public Dictionary<string,string> MapData = new Dictionary<string,string>();      //任务码获取
	public Texture2D defaultTexture;                              //由于图片库中的图片类型有所不同，所以默认采样方式 Texture2D
	/// <summary>
	/// Appended to "data/s/skill" plus the skill id to build icon paths, e.g. skill 800 gives
	/// "data/s/skill800.jpg".
	/// </summary>
	private string ImageFormat = ".jpg";
	
	public GameObject SkillTip,SkillEffect;
	
	public UIAnchor RotaryPanel;
	/// <summary>
	/// Set by ReadySkillSelect and read by EntherSkillSelect, which gives this button the chosen
	/// skill.
	/// </summary>
	private RotaryButton ReadySkillSelectButton;
	public GameObject ReadySkillTexture;
	public int ReadySkillID;
	
	/// <summary>
	/// Hands the shared ringEffect to every button before filling the map lookup table.
	/// </summary>
	void Start () {

		for(int i=0;i<ButtonTrans.Count;i++)
			ButtonTrans[i].ringEffect = ringEffect;
		
		MapData.Add("浅水湾","v02");
		MapData.Add("银杏山谷","yinxin(0-1)");
		MapData.Add("角斗场","pk(1-4)");
		MapData.Add("车轮战场","clz1");
		MapData.Add("毒蛇山谷","dushe");
		MapData.Add("GM工作室","kk");
		MapData.Add("土城","tc");
		MapData.Add("边境小道","bianjingxd");
		MapData.Add("BOSS之家","shenmiandian0");
		//主线任务
		MapData.Add("比奇王城","bqwc");	
		MapData.Add("废弃矿洞一层","kdyc");
		MapData.Add("神秘石洞一层","zd1c");
		MapData.Add("祖玛神庙一层","wmsmyc");
		MapData.Add("沃玛深渊一层","zmsmyc");
		MapData.Add("死亡沙漠","swsm");
		MapData.Add("万兽谷","wanshougu");
		MapData.Add("练武场","lwc");
		MapData.Add("百草园","baicaoyuan");
		//挑战类
		MapData.Add("BOSS挑战","bosstz(1~100)");
		MapData.Add("屠魔战场挑战","tmzc(11~109)(1010)");
		MapData.Add("经验副本挑战","fb(31~39)(310~399)(3100~3150)");
		MapData.Add("至尊挂机地图","gj(1~300)");
		MapData.Add("通天塔","ttt(1~10)");
		MapData.Add("新手村","xhc(0~9)");
	}
	
	//重登方法
	public void Init()
	{
		// All three layers are switched on and the panel offset and depth are reset; waitLoadSet
		// later calls HideRotary, which hides the two layers that do not match RotaryStatus.
		ButtonRotary_1.gameObject.SetActive(true);
		ButtonRotary_2.gameObject.SetActive(true);
		ButtonRotary_3.gameObject.SetActive(true);
		RotaryPanel.relativeOffset = Vector2.zero;
		RotaryPanel.transform.localPosition = new Vector3(RotaryPanel.transform.localPosition.x,RotaryPanel.transform.localPosition.y,0);
		
		StartCoroutine(waitLoadSet());
	}

	/// <summary>
	/// Mirrors the layout between left and right. Going Left to Right subtracts 90 from Panel_z and
	/// going back adds 90, so two calls bring the angle back (0 to -90 to 0). RotaryStatus is left
	/// as it is.
	/// </summary>
	public void ChangeJoyDir()
	{
		if(JoyDir==Dir.Left)
		{
			JoyDir = Dir.Right;
			AttackButton.transform.localPosition = new Vector3(97.0f,AttackButton.transform.localPosition.y,AttackButton.transform.localPosition.z);
			SpecialButton.transform.localPosition = new Vector3(204.0f,348.5f,0);
			
			DownSprite.transform.localPosition = new Vector3(100.0f,210.0f,0);
			DownSprite.transform.localEulerAngles = new Vector3(0,0,255.57f);
			UpSprite.transform.localPosition = new Vector3(209.0f,119.0f,0);
			UpSprite.transform.localEulerAngles = new Vector3(0,0,264.6f);
			
			Panel_z -= 90f;
			Panel_stat++;
			Panel_stat = Panel_stat > 2 ? 0 : Panel_stat ;
			Panel_z = Mathf.Abs(Panel_z) == 360 ? 0 : Panel_z;
			// The angle is set at once here, unlike rotary, which tweens it.
			this.gameObject.transform.eulerAngles = new Vector3(0,0,Panel_z);
			
			//旋转按钮底图
			for(int i = 0; i < ButtonTrans.Count - 1;i++)
			{
				// With the loop stopping before Count-1 and this test, slots 0..Count-3 are turned
				// to 270; the other branch turns 0..Count-2 to 180.
				if(i != ButtonTrans.Count - 2)
				{
					ButtonTrans[i].Maskbg.transform.localEulerAngles = new Vector3(0,0,270);
				}
			}
			
			//头顶的文字
			Title_1.transform.localPosition = new Vector3(111.0f,212.5f,0);
			Title_2.transform.localPosition = new Vector3(153.4f,180.0f,0);
			Title_3.transform.localPosition = new Vector3(180.7f,133.2f,0);
		}
		else if(JoyDir == Dir.Right)
		{
			JoyDir = Dir.Left;
			AttackButton.transform.localPosition = new Vector3(-94.8f,AttackButton.transform.localPosition.y,AttackButton.transform.localPosition.z);
			SpecialButton.transform.localPosition = new Vector3(-204.0f,348.5f,0);
			
			DownSprite.transform.localPosition = new Vector3(-195.0f,74.7f,1.0f);
			DownSprite.transform.localEulerAngles = Vector3.zero;
			UpSprite.transform.localPosition = new Vector3(-115.0f,203.5f,1.0f);
			UpSprite.transform.localEulerAngles = Vector3.zero;
			
			Panel_z += 90f;
			Panel_stat--;
			Panel_stat = Panel_stat < 0 ? 2 : Panel_stat ;
			Panel_z = Mathf.Abs(Panel_z) == 360 ? 0 : Panel_z;
			this.gameObject.transform.eulerAngles = new Vector3(0,0,Panel_z);
			
			
			//旋转按钮底图	
			for(int i = 0; i < ButtonTrans.Count - 1;i++)
			{
				ButtonTrans[i].Maskbg.transform.localEulerAngles = new Vector3(0,0,180);
			}
			
			
			//切换头顶文字
			Title_1.transform.localPosition = new Vector3(-212.0f,129.5f,0);
			Title_2.transform.localPosition = new Vector3(-182.0f,180.0f,0);
			Title_3.transform.localPosition = new Vector3(-134.2f,212.4f,0);
		}
	}
	
	//旋转方法（GameController） 改为点击旋转
	public void rotary(string str)
	{
		// "Up" turns the panel -90 and lowers RotaryStatus; any other string does the opposite.
		// Example: RotaryStatus 1 and Panel_stat 2 with "Up" become RotaryStatus 3 and Panel_stat
		// 0.
		if(str=="Up")
		{
			Panel_z -= 90f;
			Panel_stat++;
			Panel_stat = Panel_stat > 2 ? 0 : Panel_stat ;
			RotaryStatus--;
			RotaryStatus = RotaryStatus < 1 ? 3 : RotaryStatus ;
		}else
		{
			Panel_z += 90f;
			Panel_stat--;
			Panel_stat = Panel_stat < 0 ? 2 : Panel_stat ;
			RotaryStatus++;
			RotaryStatus = RotaryStatus > 3 ? 1 : RotaryStatus ;
		}
			
		// Every layer is shown during the spin so the incoming one is visible; HideRotary hides
		// the others when the tween ends.
		ButtonRotary_1.gameObject.SetActive(true);
		ButtonRotary_2.gameObject.SetActive(true);
		ButtonRotary_3.gameObject.SetActive(true);
		// Example: Panel_z -270 after another Up is -360, stored as 0, so the tween target stays
		// within one turn.
		Panel_z = Mathf.Abs(Panel_z) == 360 ? 0 : Panel_z;
		// iTween calls HideRotary by name on this object after 0.3 s, so renaming that method
		// breaks the hiding.
		iTween.RotateTo(this.gameObject,iTween.Hash("rotation",new Vector3(0.0f,0.0f,Panel_z),"islocal",true,"time",0.3f,
									"EaseType", iTween.EaseType.linear,"oncomplete","HideRotary","oncompletetarget",this.gameObject));
		// Runs right away with the RotaryStatus already updated, before the tween finishes.
		RotaryPosHander(str);
	}
	
	//隐藏按钮的方法
	void HideRotary()
	{
		switch(RotaryStatus)
		{
		case 1:
			ButtonRotary_1.gameObject.SetActive(true);
			ButtonRotary_2.gameObject.SetActive(false);
			ButtonRotary_3.gameObject.SetActive(false);
			break;
		case 2:
			ButtonRotary_1.gameObject.SetActive(false);
			ButtonRotary_2.gameObject.SetActive(false);
			ButtonRotary_3.gameObject.SetActive(true);
			break;		
		case 3:
			ButtonRotary_1.gameObject.SetActive(false);
			ButtonRotary_2.gameObject.SetActive(true);
			ButtonRotary_3.gameObject.SetActive(false);
			break;		
		}
			
	}
	
	//转动方法按顺时针的方向依次编号，当前为1，2，3
	void RotaryPosHander(string str)
	{
		// Using the new RotaryStatus, it turns the layer that the next turn in the same direction
		// would show to the shown layer's angle plus 90 for Up, or minus 90 otherwise. Example:
		// after Up to status 1, layer 2, which Up from 1 brings in, gets layer 1's angle plus 90.
		float cut_pan_z = 0;
		if(str=="Up")
		{
			switch(RotaryStatus)
			{
			case 1:
				cut_pan_z = RotaryPosCount(ButtonRotary_1.localEulerAngles.z,90);
				ButtonRotary_2.localEulerAngles = new Vector3(0,0,cut_pan_z);
				break;
			case 2:
				cut_pan_z = RotaryPosCount(ButtonRotary_3.localEulerAngles.z,90);
				ButtonRotary_1.localEulerAngles = new Vector3(0,0,cut_pan_z);
				break;
			case 3:
				cut_pan_z = RotaryPosCount(ButtonRotary_2.localEulerAngles.z,90);
				ButtonRotary_3.localEulerAngles = new Vector3(0,0,cut_pan_z);
				break;
			}
		}else{
			switch(RotaryStatus)
			{
			case 1:
				cut_pan_z = RotaryPosCount(ButtonRotary_1.localEulerAngles.z,-90);
				ButtonRotary_3.localEulerAngles = new Vector3(0,0,cut_pan_z);
				break;
			case 2:
				cut_pan_z = RotaryPosCount(ButtonRotary_3.localEulerAngles.z,-90);
				ButtonRotary_2.localEulerAngles = new Vector3(0,0,cut_pan_z);
				break;
			case 3:
				cut_pan_z = RotaryPosCount(ButtonRotary_2.localEulerAngles.z,-90);
				ButtonRotary_1.localEulerAngles = new Vector3(0,0,cut_pan_z);
				break;
			}
		}
		
		// Title n gets "deng_a" when RotaryStatus is n; the other two get "deng_b".
		switch(RotaryStatus)
		{
		case 1:
			Title_1.spriteName = "deng_a";
			Title_2.spriteName = "deng_b";
			Title_3.spriteName = "deng_b";
			break;
		case 2:
			Title_1.spriteName = "deng_b";
			Title_2.spriteName = "deng_a";
			Title_3.spriteName = "deng_b";
			break;
		case 3:
			Title_1.spriteName = "deng_b";
			Title_2.spriteName = "deng_b";
			Title_3.spriteName = "deng_a";
			break;
		}
	}
	
	/// <summary>
	/// Adds _z to cut_z and takes off 360 only when the sum is over 360. Example: 300 + 90 gives
	/// 30, and 360 itself stays 360. A sum below zero is returned as it is, so 0 - 90 gives -90.
	/// </summary>
	private float RotaryPosCount(float cut_z,float _z)
	{
		if(cut_z + _z > 360)
		{
			_z = cut_z + _z - 360;
		}else
		{
			_z = cut_z + _z;
		}
		
		return _z;
	}
	
	//返回空技能位置
	public int CheckVacancy()
	{
		// Returns the first index with ButtonID 0 in the group for the current status (1 uses 0-2,
		// 3 uses 3-5, 2 uses 6-8), or -1 when that group is full or the status is outside 1..3.
		int tmp_i = 0;
		switch(RotaryStatus){
		case 1:
			for(tmp_i = 0 ; tmp_i < 3 ; tmp_i++)
			{
				if(ButtonTrans[tmp_i].ButtonID == 0)
				{
					return tmp_i;
				}
			}
			break;
		case 3:
			for(tmp_i = 3 ; tmp_i < 6 ; tmp_i++)
			{
				if(ButtonTrans[tmp_i].ButtonID == 0)
				{
					return tmp_i;
				}
			}			
			break;
		case 2:
			for(tmp_i = 6 ; tmp_i < 9 ; tmp_i++)
			{
				if(ButtonTrans[tmp_i].ButtonID == 0)
				{
					return tmp_i;
				}
			}
			break;
		}
		
		return -1;
	}
	
	/// <summary>
	/// ButtonPos must be a valid ButtonTrans index, because the flight indexes ButtonTrans with it.
	/// </summary>
	public void ShowAddSkillEffect(int ButtonPos,int _SkillID,Vector3 desPos)
	{
		StartCoroutine(SkillEffectWait(ButtonPos,_SkillID,desPos));
	}
	
	IEnumerator SkillEffectWait(int ButtonPos,int SkillID,Vector3 desPos)
	{
		//以防异常
		yield return new WaitForSeconds(1.0f);
		// Each row whose first column equals SkillID starts one flight. Whether or not icon bytes
		// or a texture come back, FlyStarEffect is called with the same arguments.
		for(int i=0 ; i<SkillParam.data.GetLength(0) ; i++)
		{
			int key = SkillParam.data[i,0];
			if(key == SkillID)
			{
				
				Texture2D des = new Texture2D(4,4,Global.TextureFormatMode,false);
				string url = "data/s/skill" + key.ToString() + ImageFormat ;
				byte[] Icon_byte = Global.netload.LoadData(url,Mir3DPatchExtract.MainPath.RotaryRequest);
				
				if(Icon_byte != null){
					des  = Global.byte2texture(Icon_byte);
					if(des != null)
					{
						FlyStarEffect(desPos,ButtonPos,SkillID);
					}
					else
					{
						FlyStarEffect(desPos,ButtonPos,SkillID);
					}	
				}else{
					FlyStarEffect(desPos,ButtonPos,SkillID);
				}
				
				//添加释放
				Icon_byte = null;
				des = null;
			}
		}
	}
	
	/// <summary>
	/// Makes a SkillTip textured with des through button_shader, then tweens it for 1.2 s to the
	/// target slot, where FlyOver finishes the job.
	/// </summary>
	void FlyIcon(Texture2D des,Vector3 StartPos,int ButtonPos,int SkillID)
	{
		//生成 预制件
		SkillTip = (GameObject)Instantiate(Resources.Load("GameController/Prefab/Rotary/SkillTip"));
		SkillTip.transform.parent = GameObject.Find("MainPanel").transform;
		SkillTip.transform.position = new Vector3(StartPos.x,StartPos.y,- 0.8f);
		SkillTip.transform.localScale = new Vector3(93,93,1);
		
		Material tmp_material_button = new Material(button_shader);
		tmp_material_button.mainTexture = des;
		SkillTip.GetComponent<UITexture>().material = tmp_material_button;
		
		Vector3 DesPos = ButtonTrans[ButtonPos].transform.position;
		int[] arr = new int[2]{ SkillID,ButtonPos };
		// The skill id and slot index go to FlyOver as a two-element array through
		// oncompleteparams.
		iTween.MoveTo(SkillTip,iTween.Hash("position" , new Vector3(DesPos.x,DesPos.y,- 0.8f),"time",1.2f,"EaseType",iTween.EaseType.linear,"oncomplete","FlyOver","oncompleteparams",arr,"oncompletetarget",this.gameObject));
		
		des = null;
	}
	
	/// <summary>
	/// Same flight as FlyIcon but with the SkillEffect prefab and no texture, starting exactly at
	/// StartPos.
	/// </summary>
	void FlyStarEffect(Vector3 StartPos,int ButtonPos,int SkillID)
	{
		SkillEffect = (GameObject)Instantiate(Resources.Load("GameController/Prefab/Rotary/SkillEffect"));
		SkillEffect.transform.parent = GameObject.Find("MainPanel").transform;
		SkillEffect.transform.position = StartPos;
		
		Vector3 DesPos = ButtonTrans[ButtonPos].transform.position;
		int[] arr = new int[2]{ SkillID,ButtonPos };
		iTween.MoveTo(SkillEffect,iTween.Hash("position" , new Vector3(DesPos.x,DesPos.y,- 0.8f),"time",1.2f,"EaseType",iTween.EaseType.linear,"oncomplete","FlyOver","oncompleteparams",arr,"oncompletetarget",this.gameObject));
	}
	
	/// <summary>
	/// Writes the skill into the slot with type 1283 and saves, then destroys SkillTip when it is
	/// set and SkillEffect only when it is not.
	/// </summary>
	void FlyOver(int[] arr)
	{
		int SkillID = arr[0];
		int ButtonPos = arr[1];
		ButtonTrans[ButtonPos].SetButton(SkillID , 1283 , 0 , 0);
		saveSet();
		if(SkillTip != null)
		{
			Destroy(SkillTip);
		}
		else
		{
			if(SkillEffect != null)
			{	
				Destroy(SkillEffect);
			}
		}
	}

	/// <summary>
	/// 检查旋转按钮是否需要更新数据///
	/// </summary>
	/// <returns>
	/// The trans.
	/// </returns>
	/// <param name='position'>
	/// Position.
	/// </param>
	/// <param name='_id'>
	/// 数据ID
	/// </param>
	/// <param name='type'>
	/// Type.
	/// </param>
	/// <param name='pos'>
	/// Position.
	/// </param>
	public bool checkTrans(Vector3 position,int _id,int type,int pos = -1){
		
		// Returns true when the drop point is closer than 0.1 world units to a button. Example: an
		// offset of (0.03, 0.04) is 0.05 away and counts; (0.3, 0.4) is 0.5 away and does not.
		bool isdrag=false;
		//非技能或者active的不能拖
		if(_id==0 ) return isdrag;
		
		for(int i=0;i<ButtonTrans.Count;i++)
		{
			//如果是同一位置取消拖拽
			float x_tmp = Mathf.Abs( ButtonTrans[i].transform.position.x - position.x );
			x_tmp *= x_tmp;
			float y_tmp = Mathf.Abs( ButtonTrans[i].transform.position.y - position.y );
			y_tmp *= y_tmp;
			float sqrt_var = Mathf.Sqrt (x_tmp + y_tmp);
			
			if(sqrt_var < 0.1f)     //旋转按钮的半径绝对值为0.5,这里之所以不降低精度是因为4个星之间的间隔也很小
			{
				// A known item description gives the icon id; anything else is stored with icon 0.
				if(Global.mInterClient.mItemDesp2.ContainsKey(_id))
				{
					lock(Global.mInterClient.mItemDesp2)
					{
						InterItemDef def = Global.mInterClient.mItemDesp2[_id];
						ButtonTrans[i].SetButton(_id,type,pos,def.mIconID);
						isdrag = true;
					}
				}else{
					ButtonTrans[i].SetButton(_id,type,pos,0);
					isdrag = true;
				}
				// Clears the first other slot that holds this id, so a drag moves the id instead
				// of copying it.
				helper_removeButton(_id, i);
				break;
			}else{
				//旋转中技能替换 & 不能拖拽自动战斗的按钮
				if((_id == 103 || _id == 104) && i == ButtonTrans.Count - 1)
				{
					lock(Global.mInterClient.mMainCharacter.mSkills)
					{
						if(Global.mInterClient.mMainCharacter.mSkills.ContainsKey(_id))
						{
							InterSkill Skill = (InterSkill)Global.mInterClient.mMainCharacter.mSkills[_id];
							if(Skill != null && Skill.mParam1 != 0)
							{
								int x = DisplayMap.mTarget.mLogicPositionX;
								int y = DisplayMap.mTarget.mLogicPositionY;
								uint uid = DisplayMap.mTarget.mParam;
								DisplayMap.mOneAttack = true;
								if(DisplayMap.mStartAutoFight)
								{
									DisplayMap.mOneSkill = _id;
									DisplayMap.mSkillState = 2;
								}else{
									Global.mInterClient.UseSkill(_id,x,y,uid,0);
								}
							}
						}
					}
				}
			}
		}
		
		// After the scan the big slot gets the normal attack back if it is empty, and that id is
		// first cleared from one other slot.
		if(ButtonTrans[BIG_CIRCLE_INDEX].ButtonID == 0)
		{
			helper_removeButton(NORMAL_ATTACK_ID, BIG_CIRCLE_INDEX);
			ButtonTrans[BIG_CIRCLE_INDEX].SetButton(NORMAL_ATTACK_ID,1283,-1,0);
		}
		
		// Saves whether or not the drop hit a button.
		saveSet();
		return isdrag;
	}
	
	/// <summary>
	/// 如果已存在，就擦掉
	/// </summary>
	public void helper_removeButton(int removeID, int notIncludeIndex = -1)
	{
		// Clears only the first match other than notIncludeIndex; the default -1 leaves no index
		// out. For 103 or 104 with non-zero mParam1, UseSkill is sent aimed at the main
		// character's own id before the slot is cleared.
		for(int i=0;i<ButtonTrans.Count;i++){
			if(i!=notIncludeIndex && ButtonTrans[i].ButtonID==removeID){
				
				//如果是自动显示的技能则取消选中的状态
				if(removeID == 103 || removeID == 104)
				{
					lock(Global.mInterClient.mMainCharacter.mSkills)
					{
						if(Global.mInterClient.mMainCharacter.mSkills.ContainsKey(removeID))
						{
							InterSkill Skill = (InterSkill)Global.mInterClient.mMainCharacter.mSkills[removeID];
							if(Skill != null && Skill.mParam1 != 0)
							{
								Global.mInterClient.UseSkill(removeID,0,0,Global.mInterClient.mMainCharacter.mID,0);
							}
						}
					}
				}
				ButtonTrans[i].SetButton(0,0,0,0);
				ButtonTrans[i].Maskbg.transform.localPosition = new Vector3(0,0,-1);
				break;	
			}
		}
	}
	
	//Boss三连击选技能
	//选技能之后返回编辑界面
	public void beginReadySkill(int x,int y)
	{
		// Uses ReadyButtonID at the given cell on the current target, then clears the shared flag
		// and hides ReadyEffect.
		uint uid = DisplayMap.mTarget.mParam;
		DisplayMap.mOneAttack = true;
		Global.mInterClient.UseSkill(ReadyButtonID,x,y,uid,0);
		isAllTargetReady=false;
		ReadyEffect.SetActive(false);
	}
	
	public void saveSet()
	{
		// Four fields per button, each followed by ';', in list order; buttons (800,1283,0,0) and
		// (0,0,0,0) give "800;1283;0;0;0;0;0;0;". loadSets reads the same order, so both must
		// change together.
		int i;
		string Save_Str = string.Empty;
		//保存
		for(i = 0; i < ButtonTrans.Count;i++)
		{
			Save_Str += ButtonTrans[i].ButtonID + ";"; 
			Save_Str += ButtonTrans[i].ButtonType + ";";//客户端分类用
			Save_Str += ButtonTrans[i].ButtonPos + ";";//服务器需要的东西
			Save_Str += ButtonTrans[i].ButtonIcon + ";";
		}
		
		string File_Path = Global.APP_Path+"/cache/"+Global.mInterClient.mMainCharacter.mName+".txt";

		// StreamWriter throws if the cache folder is missing; SelectRotary creates it before its
		// own save.
		if(File.Exists(File_Path))
		{
			File.Delete(File_Path);
		}
		
		using (StreamWriter outfile = new StreamWriter(File_Path,false))
		{
			outfile.Write(Save_Str);
		}
	}

	/// <summary>
	/// Unity resumes a coroutine that yields a plain value on the next frame, whatever that value
	/// is.
	/// </summary>
	IEnumerator waitLoadSet(){
		yield return Global.mInterClient.mMainCharacter.mName != null;
		
		ReadyEffect.SetActive(false);
		//排序查找方式
		loadSet();
		yield return null;
		for(int p=0;p<ButtonTrans.Count;p++){
			// Every button gets OnPress(false), and then HideRotary leaves only the layer for
			// RotaryStatus showing.
			ButtonTrans[p].SendMessage("OnPress",false);
		}
		
		HideRotary();
	}
	/// <summary>
	/// With no saved file the defaults are built and written; otherwise loadSets is restarted by
	/// name, which StopCoroutine with a string can stop.
	/// </summary>
	public void loadSet(){
		
		//从文件中加在
		if(!File.Exists(Global.APP_Path+"/cache/"+Global.mInterClient.mMainCharacter.mName+".txt")){
			//生成默认技能，暂时为 攻击技能(5*100) + 和中间的主动攻击技能（800火墙）+特戒
			SelectRotary();
			return ;
		}
		
		StopCoroutine("loadSets");
		StartCoroutine("loadSets");
	}

	
	IEnumerator  loadSets()
	{
		// Reads the file and then waits one frame before parsing.
		byte[] ButtonTrans_byte = Global.ReadBytes(Global.APP_Path+"/cache/"+Global.mInterClient.mMainCharacter.mName+".txt");
		yield return null;
		if(ButtonTrans_byte == null)
		{
			Debug.Log("Error----> ");
			SelectRotary();
		}
		else
		{
			string strXml = Encoding.UTF8.GetString(ButtonTrans_byte, 0, ButtonTrans_byte.Length);
			// RemoveEmptyEntries drops the empty piece after the final ';'.
			string[] temp = strXml.Split(new char[]{';'}, StringSplitOptions.RemoveEmptyEntries);
			int i = 0;
			// Button k reads tokens 4k to 4k+3; fewer than four tokens per button throws
			// IndexOutOfRangeException, and a non-number throws FormatException.
			for(int k=0;k<ButtonTrans.Count;k++)
			{
				ButtonTrans[k].SetButton(Convert.ToInt32(temp[i]),Convert.ToInt32(temp[i+1]),Convert.ToInt32(temp[i+2]),Convert.ToInt32(temp[i+3]));
				i+=4;
			}
			
			// An empty fly-stone slot is filled from the first item of type 10040 whose position
			// is in 0..99, after its description has been fetched.
			if(ButtonTrans[ButtonTrans.Count-2].ButtonID == 0)
			{
				lock(Global.mInterClient.mMainCharacter.mItems)
				{
					foreach (object entry in Global.mInterClient.mMainCharacter.mItems.Values)
					{
						InterItem it = (InterItem)entry;
						if(it.mPosition >= 0 && it.mPosition < NORMAL_ATTACK_ID && it.mTypeID == 10040) //飞行石
						{
							if(Global.mInterClient.mItemDesp2.ContainsKey(it.mTypeID))
							{
								SetFlyStone(it);
							}else{
								Global.mInterClient.GetItemDesp(it.mTypeID,string.Empty);
								StartCoroutine(WaitSetFlyStone(it));
							}
							break;
						}
					}
				}
			}
		}
	}
	
	//创建默认技能
	private void SelectRotary()
	{
		// The last slot gets the normal attack, the rest are cleared, slot 2 gets 800, and the fly
		// stone is added if one is found.
		ButtonTrans[ButtonTrans.Count-1].SetButton(NORMAL_ATTACK_ID,1283,0,0);
		for(int icCount=0;icCount<(ButtonTrans.Count-1);icCount++)
		{
			ButtonTrans[icCount].ButtonType = 0;
			ButtonTrans[icCount].SetButton(0,0,0,0);
		}
		
		//涂星时改变 攻击技能
		
		ButtonTrans[2].SetButton(800,1283,0,0);
		
		lock(Global.mInterClient.mMainCharacter.mItems)
		{
			foreach (object entry in Global.mInterClient.mMainCharacter.mItems.Values)
			{
				InterItem it = (InterItem)entry;
				if(it.mPosition >= 0 && it.mPosition < NORMAL_ATTACK_ID && it.mTypeID == 10040) //飞行石
				{
					if(Global.mInterClient.mItemDesp2.ContainsKey(it.mTypeID))
					{
						SetFlyStone(it);
					}else{
						Global.mInterClient.GetItemDesp(it.mTypeID,string.Empty);
						StartCoroutine(WaitSetFlyStone(it));
					}
					break;
				}
			}
		}
		// Saves only if the cache folder exists or could be created.
		if(Directory.Exists(Global.APP_Path+"/cache"))
		{
			saveSet();
		}else{
			Directory.CreateDirectory(Global.APP_Path+"/cache");
			if(Directory.Exists(Global.APP_Path+"/cache"))
			{
				saveSet();
			}
		}
	}
	
	//设置飞行石
	private void SetFlyStone(InterItem it)
	{
		// The indexer throws when the description is missing, which is why callers check
		// ContainsKey first.
		InterItemDef def = Global.mInterClient.mItemDesp2[it.mTypeID];
		ButtonTrans[ButtonTrans.Count-2].SetButton(it.mTypeID,1027,it.mPosition,def.mIconID);
	}
	
	IEnumerator WaitSetFlyStone(InterItem it)
	{
		// Checks once a second and starts a fresh coroutine each time, with no limit, until the
		// description arrives.
		yield return new WaitForSeconds(1.0f);
		if(Global.mInterClient.mItemDesp2.ContainsKey(it.mTypeID))
		{
			SetFlyStone(it);
		}else{
			StartCoroutine(WaitSetFlyStone(it));
		}
	}
	
	
	/// 活动技能外发光
	/// 
	public void CheckActive(int skilltype)
	{
		// Every matching type-1283 button is told, not just the first.
		for(int i = 0; i < ButtonTrans.Count ; i++)
		{
			if(ButtonTrans[i].ButtonType == 1283 && ButtonTrans[i].ButtonID == skilltype)
			{
				ButtonTrans[i].CheckActive();
			}
		}
	}

    /// <summary>
    /// 显示技能优先级选择界面
    /// </summary>
	public void ShowSkillSelect(int SkillID)
	{
		// The count gap is worked out once, so this only tops up to one clone per button: with 12
		// buttons and none yet, 12 are made, and a repeat call makes none.
		for(int attrI = ButtonTrans.Count - ReadyEffectArr.Count, i = 0 ; i < attrI; i++)
		{
			GameObject effect_sprite = (GameObject)Instantiate(ReadyEffect);
			ReadyEffectArr.Add(effect_sprite);
			effect_sprite.SetActive(false);
			effect_sprite.transform.localPosition = ReadyEffect.transform.localPosition;
			effect_sprite.transform.localScale = ReadyEffect.transform.localScale;
		}
		
		for(int i = 0;i<ButtonTrans.Count;i++)
		{
			ButtonTrans[i].SkillSelecting = true;
			if(i < ReadyEffectArr.Count)
			{
				ReadyEffectArr[i].transform.parent = ButtonTrans[i].gameObject.transform;
				if(ButtonTrans[i].isRotateContriller)
				{
					ReadyEffectArr[i].transform.localScale = new Vector3(101,101,1);
					if(ButtonTrans[i].iSpecialButton)
						ReadyEffectArr[i].transform.localScale = new Vector3(89,89,1);
				}
				else
				{
					ReadyEffectArr[i].transform.localScale = new Vector3(166.7f,166.7f,1);
				}
				ReadyEffectArr[i].transform.localPosition = new Vector3(0.0f,0.0f,-2.0f);
				ReadyEffectArr[i].SetActive(true);
			}
		}
		
		//缓动旋转
		RotaryPanel.relativeOffset = new Vector2(0f,0.13f);
		RotaryPanel.transform.localPosition += new Vector3(0,0,-200);
		ReadySkillID = SkillID;
	}
	
	//技能优先级选中技能
	public void ReadySkillSelect(RotaryButton rotaryButton)
	{
		// The icon material is built only while the preview is hidden, so later picks before
		// leaving just move the preview.
		if(!ReadySkillTexture.gameObject.activeSelf)
		{
			string url;
			Material tmp_material_button = new Material(button_shader);
			url = "data/s/skill" + ReadySkillID.ToString() + ImageFormat;
			byte[] Icon_byte = Global.netload.LoadData(url,Mir3DPatchExtract.MainPath.SkillSelectRequest);//可以查看下载的图片是否存在
			
			if(Icon_byte != null)
			{
				Texture2D des  = Global.byte2texture(Icon_byte);
				if(des != null)
				{
					tmp_material_button.SetTexture("_MainTex",des);
					
					tmp_material_button.SetTexture("_Mask",MaxMask);
					
					ReadySkillTexture.renderer.material = tmp_material_button;
				}
			}
		}
		
		// Hides the Maskbg of the first slot that already holds the skill.
		for(int i=0;i<ButtonTrans.Count;i++)
		{
			if(ButtonTrans[i].ButtonID == ReadySkillID)
			{	
				ButtonTrans[i].Maskbg.SetActive(false);
				break;
			}
		}
		ReadySkillSelectButton = rotaryButton;
		ReadySkillTexture.transform.parent = rotaryButton.gameObject.transform;
		if(ReadySkillSelectButton.isRotateContriller)
		{
			ReadySkillTexture.transform.localScale = new Vector3(104,104,0);
			ReadySkillTexture.transform.localPosition = new Vector3(0,0,-0.07f);
			if(ReadySkillSelectButton.iSpecialButton)
			{
				ReadySkillTexture.transform.localScale = new Vector3(78,78,0);
			}
		}
		else
		{
			ReadySkillTexture.transform.localScale = new Vector3(147,147,0);
			ReadySkillTexture.transform.localPosition = new Vector3(0,0,-1.1f);
		}
		// Matches the preview's turn to the chosen button's mask.
		ReadySkillTexture.transform.eulerAngles = ReadySkillSelectButton.Maskbg.transform.eulerAngles;
		ReadySkillTexture.gameObject.SetActive(true);
		
		// Lets the skill panel know that a slot has been picked.
		UIMsgReceive mUI=Global.mUIReceive.GetComponent<UIMsgReceive>();
		if(mUI.SkillPanelObj!=null)
		{
			mUI.SkillPanelObj.enterSkillSelect();
		}
	}
	
	/// <summary>
	/// 技能优先级选择界面返回
	/// </summary>
	public void EntherSkillSelect()
	{	
		// Destroys the clones, turns off choosing on every button and puts the panel offset back
		// according to ShortcutBarController.PanelStatus.
		for(int i = ReadyEffectArr.Count-1; i >= 0;i--)
		{
			Destroy(ReadyEffectArr[i]);
		}
		ReadyEffectArr.Clear();
		for(int i = 0;i<ButtonTrans.Count;i++)
		{
			ButtonTrans[i].SkillSelecting = false;
		}
		if(ShortcutBarController.PanelStatus == 0)
			RotaryPanel.relativeOffset = Vector2.zero;
		else
			RotaryPanel.relativeOffset = new Vector2(0f,0.13f);
		RotaryPanel.transform.localPosition = new Vector3(RotaryPanel.transform.localPosition.x,RotaryPanel.transform.localPosition.y,0);
		
		if(ReadySkillTexture.gameObject.activeSelf)
		{
			for(int i=0;i<ButtonTrans.Count;i++)
			{
				if(ButtonTrans[i].ButtonID == ReadySkillID)
				{
					ButtonTrans[i].Maskbg.SetActive(true);
					break;
				}
			}
			// Passing -1 clears the first slot holding the skill before the chosen button takes
			// it, so it ends up in one place.
			helper_removeButton(ReadySkillID, -1);
			ReadySkillSelectButton.SetButton(ReadySkillID,1283,-1,ReadySkillID);
			ReadySkillTexture.gameObject.SetActive(false);
		}
		// Saves whether or not a slot was picked.
		saveSet();
	}
	
	/// <summary>
	/// 开始技能CD
	/// </summary>
	public void BeginSkillCD(int _SkillID,float _CDTime)
	{
		// Starts the cooldown on the first button with this id only; if no button has the id,
		// nothing changes.
		for(int i=0;i<ButtonTrans.Count;i++)
		{
			if(ButtonTrans[i].ButtonID == _SkillID)
			{	
				ButtonTrans[i].mCDMask.sliderValue = 1;
				ButtonTrans[i].mCDTime = _CDTime;
				ButtonTrans[i].mCDBegin = true;
				ButtonTrans[i].mCurCDTime = 0;
				return ;
			}
		}
	}
}
