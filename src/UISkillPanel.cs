/*
 * Drives a skill upgrade panel: it caches its child widgets by hierarchy path, then shows one
 * selected skill at a time from the SkillInterface returned by SkillManager. Selecting a skill
 * runs ShowDescription, which in turn runs InitSkillBar, Setbtn_UpgradeState and CheckNoticeState
 * over the shared fields info, currentLevel and unlockNum. InitSkillBar must run before
 * Setbtn_UpgradeState, because it sets the level and unlock count that the buttons depend on.
 * Upgrade changes the skill through info and then repeats the same refresh sequence.
 */
using System;
using System.Collections.Generic;
using BaseFramework;
using GameFramework;
using UnityEngine;
using UnityEngine.UI;

public class UISkillPanel : MonoBehaviour
{
    private SkillManager skillManager;

    private Text description;
    private Text diamondNum;
    private Text coinNum;
    private Text skill_name;
    private Text txt_upgrade;

    private Transform upgradeBtn;
    private Transform upgradeBtn_gray;
    private Transform unlock;
    private Transform unlock_max;

    private LevelSeleScript LevelSele;

    private SkillInterface info;

    /// <summary>
    /// Highest level whose diamond threshold DiamondGet meets, set by InitSkillBar; 0 when no
    /// threshold is met.
    /// </summary>
    private int unlockNum;
    /// <summary>
    /// The skill's level, read from SkillData in InitSkillBar, or from info right after an upgrade.
    /// </summary>
    private int currentLevel;

    /// <summary>
    /// skillObj and skillTip hold skill_1..skill_7 at indices 0..6; levelBar holds the ten level
    /// slots img_1..img_10.
    /// </summary>
    private List<Transform> skillObj = new List<Transform>();
    private List<Transform> levelBar = new List<Transform>();
    private List<Transform> skillTip = new List<Transform>();

    //关于技能的方法及信息
    private Dictionary<string, SkillInterface> skillInterfaceDictionary = new Dictionary<string, SkillInterface>();


    void Start( )
    {
        // InitDate must run first, because every later call uses the references it caches.
        InitDate();

        CheckSkillBackground(1);
        ShowDescription(SkillManager.SkillEnum.NormalHP);
    }


    void Update()
    {
    }

    private void InitDate()
    {
        skillManager = SkillManager._Instance;

        description = transform.FindChild("level/Text_description").GetComponent<Text>();
        diamondNum = transform.FindChild("img_diamond/Text_num").GetComponent<Text>();
        coinNum = transform.FindChild("ConBac/Text").GetComponent<Text>();
        skill_name = transform.FindChild("level/Text_name").GetComponent<Text>();
        txt_upgrade = transform.FindChild("level/Button/Text").GetComponent<Text>();

        upgradeBtn = transform.FindChild("level/Button/btn_upgrade");
        upgradeBtn_gray = transform.FindChild("level/Button/btn_upgrade_gray");
        unlock = transform.FindChild("level/Button/btn_unlock_gray");
        unlock_max = transform.FindChild("level/Button/btn_unlock_max");

        LevelSele = transform.parent.FindChild("LevelSelectPanel").GetComponent<LevelSeleScript>();

        diamondNum.text = SkillModule.Instance().DiamondGet + "/" + SkillModule.Instance().DiamondCount;
        coinNum.text = PlayerData.GetHaveCons().ToString();

        // The order of these entries is what CheckNoticeState relies on when it addresses skillTip
        // by fixed index.
        for (int i = 1; i <= 7; i++)
        {
            skillObj.Add(transform.FindChild("Scroll View/Viewport/Content/skill_" + i));
            skillTip.Add(transform.FindChild("Scroll View/Viewport/Content/skill_" + i + "/img_tip"));
        }
        // InitSkillBar indexes levelBar[i - 1] for every level up to GetMaxLevelNum, so a skill's
        // max level must not exceed these ten slots.
        for (int i = 1; i <= 10; i++)
        {
            levelBar.Add(transform.FindChild("level/skill_bar/img_" + i));
        }

        skillInterfaceDictionary = skillManager.GetAllSkillInfo();
    }

    private void ShowDescription(SkillManager.SkillEnum type)
    {
        // The refresh order matters: InitSkillBar sets currentLevel and unlockNum, which
        // Setbtn_UpgradeState then reads.
        info = skillManager.GetSkillInfo(type);

        InitSkillBar();
        Setbtn_UpgradeState();
        CheckNoticeState();
    }
    private void InitSkillBar()
    {
        skill_name.text = info.GetSkill().itemName;
        currentLevel = SkillData.GetSkillLevel(info.GetSkillName());
        // Reset so a skill with no met threshold ends with unlockNum 0, which sends
        // Setbtn_UpgradeState to its locked or max branch.
        unlockNum = 0;

        //重置所有技能等级框
        for (int i = 0; i < levelBar.Count; i++)
        {
            levelBar[i].FindChild("img_waitlock").gameObject.SetActive(false);
            levelBar[i].FindChild("img_lock").gameObject.SetActive(false);
            levelBar[i].FindChild("Img_unlock").gameObject.SetActive(false);
        }

        // unlockNums is a comma-separated list of diamond thresholds, where entry i-1 belongs to
        // level i; Int32.Parse throws on any entry that is not an integer.
        string[] tempNum = info.GetSkill().unlockNums.Split(',');

        for (int i = 1; i <= info.GetMaxLevelNum(); i++)
        {
            // Example: thresholds "0,5,10", DiamondGet 7, currentLevel 1 gives level 1 Img_unlock,
            // level 2 img_waitlock and level 3 img_lock, and unlockNum becomes 2. Because
            // unlockNum takes the last met level, it skips over gaps when thresholds are not
            // ascending.
            if (SkillModule.Instance().DiamondGet >= Int32.Parse(tempNum[i - 1]))
            {
                unlockNum = i;

                if (currentLevel >= i)
                {
                    levelBar[i - 1].FindChild("Img_unlock").gameObject.SetActive(true);
                }
                else
                {
                    levelBar[i - 1].FindChild("img_waitlock").gameObject.SetActive(true);
                }
            }
            else
            {
                levelBar[i - 1].FindChild("img_lock").gameObject.SetActive(true);
            }
        }
    }
    private void Setbtn_UpgradeState()
    {
        string shortDes = string.Empty;
        string preLevelDatas = string.Empty;
        string tempPreLevelDatas = string.Empty;

        // "@" in shortDes becomes the current value plus an arrow, and "$" becomes the next value.
        // At level 0 the current value is primarydata and the next is prelevelData[0]. Example:
        // level 2 with prelevelData "10,20,30" gives "20  -->" and "30".
        if (currentLevel == 0)
        {
            preLevelDatas = "<color=#87fa30>" + info.GetSkill().primarydata.ToString() + "  --></color> ";
            tempPreLevelDatas = "<color=#87fa30>" + info.GetSkill().prelevelData.Split(',')[currentLevel] + "</color> ";
        }
        else
        {
            if (currentLevel < info.GetSkill().maxLevel)//未满级
            {
                preLevelDatas = "<color=#87fa30>" + info.GetSkill().prelevelData.Split(',')[currentLevel - 1] + "  --></color> ";
                tempPreLevelDatas = "<color=#87fa30>" + info.GetSkill().prelevelData.Split(',')[currentLevel] + "</color>";
            }
            else
            {
                // At max level there is no next value, so "$" is replaced with nothing.
                preLevelDatas = "<color=#87fa30>" + info.GetSkill().prelevelData.Split(',')[currentLevel - 1] + "</color> ";
                tempPreLevelDatas = string.Empty;
            }
        }

        shortDes = "<color=#fff046>" + info.GetSkill().shortDes.Replace("@", preLevelDatas).Replace("$", tempPreLevelDatas) + "</color> \n" + info.GetDescription();

        // The next level is already unlocked by diamonds, so the upgrade button is shown, live or
        // gray depending on SkillCanUpGrade. The label shows prelevelcost[currentLevel], the cost
        // of reaching level currentLevel+1.
        if (currentLevel < unlockNum)//未满级
        {
            if (info.SkillCanUpGrade())//可以升级
            {
                upgradeBtn.gameObject.SetActive(true);
                upgradeBtn_gray.gameObject.SetActive(false);
                unlock.gameObject.SetActive(false);
                unlock_max.gameObject.SetActive(false);
            }
            else//不可以升级
            {
                upgradeBtn.gameObject.SetActive(false);
                upgradeBtn_gray.gameObject.SetActive(true);
                unlock.gameObject.SetActive(false);
                unlock_max.gameObject.SetActive(false);
            }

            // Parsing and reprinting drops surrounding whitespace from the cost entry, and throws
            // if the entry is not an integer.
            txt_upgrade.text = Int32.Parse(info.GetSkill().prelevelcost.Split(',')[currentLevel]).ToString();
        }
        else
        {
            // More diamonds are needed: a nonzero requirement shows the locked button with
            // "have/need" progress, and zero shows the max-level state with an empty label.
            if (info.GetNestLevelDiamond() != 0)
            {
                upgradeBtn.gameObject.SetActive(false);
                upgradeBtn_gray.gameObject.SetActive(false);
                unlock.gameObject.SetActive(true);
                unlock_max.gameObject.SetActive(false);


                txt_upgrade.text = SkillModule.Instance().DiamondGet + "/" + info.GetNestLevelDiamond();
            }
            else
            {
                upgradeBtn.gameObject.SetActive(false);
                upgradeBtn_gray.gameObject.SetActive(false);
                unlock.gameObject.SetActive(false);
                unlock_max.gameObject.SetActive(true);


                txt_upgrade.text = string.Empty;
            }

        }

        description.text = shortDes;
    }

    private void CheckNoticeState()
    {
        // Each enum value lights the tip at its fixed index; this order must match the
        // Skill_1..Skill_7 mapping and the skill_N children.
        if (skillManager.GetSkillHasChangeState(SkillManager.SkillEnum.NormalHP))
        {
            skillTip[0].gameObject.SetActive(true);
        }
        else
        {
            skillTip[0].gameObject.SetActive(false);
        }
        if (skillManager.GetSkillHasChangeState(SkillManager.SkillEnum.RunModelHP))
        {
            skillTip[1].gameObject.SetActive(true);
        }
        else
        {
            skillTip[1].gameObject.SetActive(false);
        }
        if (skillManager.GetSkillHasChangeState(SkillManager.SkillEnum.NormalTime))
        {
            skillTip[2].gameObject.SetActive(true);
        }
        else
        {
            skillTip[2].gameObject.SetActive(false);
        }
        if (skillManager.GetSkillHasChangeState(SkillManager.SkillEnum.RunModelTime))
        {
            skillTip[3].gameObject.SetActive(true);
        }
        else
        {
            skillTip[3].gameObject.SetActive(false);
        }
        if (skillManager.GetSkillHasChangeState(SkillManager.SkillEnum.ShieldTime))
        {
            skillTip[4].gameObject.SetActive(true);
        }
        else
        {
            skillTip[4].gameObject.SetActive(false);
        }
        if (skillManager.GetSkillHasChangeState(SkillManager.SkillEnum.MagnetTime))
        {
            skillTip[5].gameObject.SetActive(true);
        }
        else
        {
            skillTip[5].gameObject.SetActive(false);
        }
        if (skillManager.GetSkillHasChangeState(SkillManager.SkillEnum.ArrowNums))
        {
            skillTip[6].gameObject.SetActive(true);
        }
        else
        {
            skillTip[6].gameObject.SetActive(false);
        }
    }

    private void CheckSkillBackground(int index)
    {
    }

    /// <summary>
    /// 前往商店
    /// </summary>
    public void Go2Shop()
    {
        Singleton<DialogManager>.GetInstance().ShowShopDialog();
    }
    public void Left()
    {
        // OnBtnLeftClick returns a zero-based item index; adding one builds a Skill_N method name
        // that Invoke calls by name 0.2 s later, so those method names must not change.
        if (EnhanceScrollView.GetInstance.GetCanChangItem)
        {
            int target = EnhanceScrollView.GetInstance.OnBtnLeftClick();

            Invoke("Skill_" + (target + 1), 0.2f);
        }
    }
    public void Right()
    {
        if (EnhanceScrollView.GetInstance.GetCanChangItem)
        {
            int target = EnhanceScrollView.GetInstance.OnBtnRightClick();

            Invoke("Skill_" + (target + 1), 0.2f);
        }
    }
    public void Back()
    {
        SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_buttonnormal, transform.position, 1f);

        // The level select panel refreshes its skill notice before this panel hides, so that it
        // shows changes made here.
        LevelSele.Check_Skill_Notice();

        this.gameObject.SetActive(false);
    }
    public void Skill_1()
    {
        SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_buttonnormal, transform.position, 1f);

        // Each Skill_N plays the click sound and shows one fixed skill: 1 NormalHP, 2 RunModelHP,
        // 3 NormalTime, 4 RunModelTime, 5 ShieldTime, 6 MagnetTime, 7 ArrowNums.
        CheckSkillBackground(1);
        ShowDescription(SkillManager.SkillEnum.NormalHP);
    }
    public void Skill_2()
    {
        SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_buttonnormal, transform.position, 1f);

        CheckSkillBackground(2);
        ShowDescription(SkillManager.SkillEnum.RunModelHP);
    }
    public void Skill_3()
    {
        SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_buttonnormal, transform.position, 1f);

        CheckSkillBackground(3);
        ShowDescription(SkillManager.SkillEnum.NormalTime);
    }
    public void Skill_4()
    {
        SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_buttonnormal, transform.position, 1f);

        CheckSkillBackground(4);
        ShowDescription(SkillManager.SkillEnum.RunModelTime);
    }
    public void Skill_5()
    {
        SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_buttonnormal, transform.position, 1f);

        CheckSkillBackground(5);
        ShowDescription(SkillManager.SkillEnum.ShieldTime);
    }
    public void Skill_6()
    {
        SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_buttonnormal, transform.position, 1f);

        CheckSkillBackground(6);
        ShowDescription(SkillManager.SkillEnum.MagnetTime);
    }
    public void Skill_7()
    {
        SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_buttonnormal, transform.position, 1f);

        CheckSkillBackground(7);
        ShowDescription(SkillManager.SkillEnum.ArrowNums);
    }
    public void Upgrade()
    {
        SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_buttonnormal, transform.position, 1f);

        info.UpGradeSkill();
        // The level is read back from info rather than SkillData, and must be at least 1 here,
        // because ShowEffect indexes levelBar[currentLevel-1].
        currentLevel = info.GetCurrentLevel();


        ShowEffect();
        InitSkillBar();
        Setbtn_UpgradeState();
        CheckNoticeState();

        // The report is sent after the refresh and uses the new level.
        UnityReportData.SkillUpGrade(info.GetSkillName(), currentLevel.ToString());
    }

    public void ShowSkillDetail(int target)
    {
        // target uses the same zero-based convention as the scroll view's Left and Right results.
        Invoke("Skill_" + (target + 1), 0.2f);
    }

    private void ShowEffect()
    {
        // The upgrade effect prefab is loaded from Resources, parented to the slot of the new
        // level, centred there, and destroyed after 1.5 s.
        GameObject tempObj = Instantiate(Resources.Load("EffectPool/ui402_par_upgrade")) as GameObject;
        tempObj.transform.SetParent(levelBar[currentLevel-1]);
        tempObj.transform.localPosition = Vector3.zero;
        DestroyEffect(tempObj);
    }
    private void DestroyEffect(GameObject go)
    {
        Destroy(go, 1.5f);
    }

}
