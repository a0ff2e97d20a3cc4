using UnityEngine;

/// <summary>
/// 创建角色界面: 选职业和性别, 输入名字, 发创建请求; 成功后回到选择角色
/// </summary>
public class CreateCharacter : MonoBehaviour
{
    /// <summary>
    /// ShowRole indexes this array with mJob - 100, so its order must follow the job ids 100, 101
    /// and 102.
    /// </summary>
    private static readonly string[] JOBNAME = { "zhanshi", "fashi", "daoshi" };

    public UIInput mNameInput;
    public UISprite mZhanShiSprite;
    public UISprite mFaShiSprite;
    public UISprite mDaoShiSprite;
    public UISprite mManSprite;
    public UISprite mWomanSprite;
    public UISprite mRoleImage;             //角色大图
    public UILabel mTipsLabel;
    public BoxCollider mCreateBox;

    private int mJob = InterMsg.InterJob.Warrior;                 //100战士 101法师 102道士
    private int mGender = 200;              //200男 201女
    private string mName = string.Empty;
    private LoginController _loginController;

    void Start()
    {
        // A GameObject named "Login" with a LoginController must exist, or Start throws.
        _loginController = GameObject.Find("Login").GetComponent<LoginController>();
        mTipsLabel.text = string.Empty;
        ShowRole();
    }

    void SelectZhanShi()
    {
        mJob = InterMsg.InterJob.Warrior;
        ShowRole();
    }

    void SelectFaShi()
    {
        mJob = InterMsg.InterJob.Magic;
        ShowRole();
    }

    void SelectDaoShi()
    {
        mJob = InterMsg.InterJob.Assacin;
        ShowRole();
    }

    void SelectMan()
    {
        mGender = 200;
        ShowRole();
    }

    void SelectWoman()
    {
        mGender = 201;
        ShowRole();
    }

    /// <summary>
    /// 选中的职业/性别亮起(未选中的图名带 _1), 大图换成对应角色
    /// </summary>
    void ShowRole()
    {
        mZhanShiSprite.spriteName = mJob == InterMsg.InterJob.Warrior ? JOBNAME[0] : JOBNAME[0] + "_1";
        mFaShiSprite.spriteName = mJob == InterMsg.InterJob.Magic ? JOBNAME[1] : JOBNAME[1] + "_1";
        mDaoShiSprite.spriteName = mJob == InterMsg.InterJob.Assacin ? JOBNAME[2] : JOBNAME[2] + "_1";
        mManSprite.spriteName = mGender == 200 ? "nan" : "nan_1";
        mWomanSprite.spriteName = mGender == 200 ? "nv_1" : "nv";
        // Example: gender 201 with job 101 gives "nv" + "fashi" + "_s" = "nvfashi_s".
        mRoleImage.spriteName = (mGender == 200 ? "nan" : "nv") + JOBNAME[mJob - 100] + "_s";
        mRoleImage.MakePixelPerfect();
    }

    /// <summary>
    /// 创建
    /// </summary>
    void EnterCreate()
    {
        // The name is trimmed, so a name made only of spaces counts as empty.
        mName = mNameInput.text.Trim();
        if (mName == string.Empty)
        {
            mTipsLabel.text = "请输入角色名字";
            return;
        }
        mTipsLabel.text = string.Empty;
        // The create button stays disabled until a reply arrives. FailCreate enables it again, and
        // SuccessCreate leaves this screen.
        mCreateBox.enabled = false;
        Global.mInterClient.CreateCharacter(mName, mJob, mGender, string.Empty);
    }

    /// <summary>
    /// 人物创建成功: 加入角色列表, 通知网站, 回到选择角色
    /// </summary>
    public void SuccessCreate()
    {
        // The new list entry is built from the name, job and gender kept when the request was
        // sent, and it starts at level 1.
        InterMsg.InterChar chr = new InterMsg.InterChar();
        chr.mName = mName;
        chr.mJob = mJob;
        chr.mGender = mGender;
        chr.mLevel = 1;
        Global.mInterClient.mCharList.Add(chr);
        // The character list is updated even when no LoginController was found.
        if (_loginController != null)
        {
            _loginController.AddCharacter();
        }
        ShowSelecteCharacter();
    }

    /// <summary>
    /// 人物创建失败
    /// </summary>
    public void FailCreate(int code)
    {
        mCreateBox.enabled = true;
        mTipsLabel.text = "创建角色失败(" + code + ")，请换个名字再试";
    }

    /// <summary>
    /// 返回选择角色
    /// </summary>
    void ShowSelecteCharacter()
    {
        GarteRel.Msgparam msg = new GarteRel.Msgparam();
        msg.msgType = UIMsgType.SELECTCHARACTERPANEL;
        msg.param = null;
        Global.mUIReceive.SendMessage("uiToui", msg);
    }
}
