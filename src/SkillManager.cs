/*
 * Loads the SkillUpgradeConfig asset from Resources and creates one SkillInterface subclass per
 * config entry, using reflection with the entry key as the class name. It then hands these out by
 * SkillEnum. InitSkill runs on Awake and on every OnEnable: it first refreshes the existing
 * instances from PlayerPrefs, then adds instances only for keys not yet stored. The lookup methods
 * translate enum values into those dictionary keys.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class SkillManager : MonoBehaviour
{
    public enum SkillEnum
    {
        /*******升级*******/
        NormalHP,
        RunModelHP,

        /*******购买*******/
        NormalTime,
        RunModelTime,
        MagnetTime,
        ShieldTime,
        ArrowNums,
        ADBuff
    }
    private Dictionary<string, Skill> skillDictionary = new Dictionary<string, Skill>();

    private Dictionary<string, SkillInterface> skillInterfaceDictionary = new Dictionary<string, SkillInterface>();


    private static SkillManager _instance = null;

    /// <summary>
    /// Found lazily with FindObjectOfType and never set in Awake; it returns null while no
    /// SkillManager exists in the scene.
    /// </summary>
    public static SkillManager _Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<SkillManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// On first activation Awake and OnEnable both run, so InitSkill runs twice.
    /// </summary>
    void Awake()
    {
        InitSkill();
    }

    void OnEnable()
    {
        InitSkill();
    }

    //初始化
    void InitSkill()
    {

        // Existing instances re-read their saved levels before the config is reloaded.
        foreach (SkillInterface item in skillInterfaceDictionary.Values)
        {
            item.RefreshInfo();
        }

        //加载
        SkillUpgradeConfig SkillUpgradeConfig = Resources.Load("SkillUpgradeConfig") as SkillUpgradeConfig;

        skillDictionary = SkillUpgradeConfig.GetSkillUpgradeDictionary();

        //反射
        Assembly asm = Assembly.GetExecutingAssembly();

        foreach (string str in skillDictionary.Keys)
        {
            // The lookup ignores case and passes (key, Skill) to the constructor.
            // Assembly.CreateInstance returns null when no type has that name, and that null would
            // then be stored.
            SkillInterface skillInterface = (SkillInterface)asm.CreateInstance(str, true, BindingFlags.CreateInstance, null, new object[] { str, skillDictionary[str] }, null, null);
            // Only the first instance per key is kept; ones built on later calls are discarded,
            // even though their constructors already ran RefreshInfo.
            if (!skillInterfaceDictionary.ContainsKey(str))
            {
                skillInterfaceDictionary.Add(str, skillInterface);
            }

        }
        Debug.Log("init skill");
    }

    //根据优质获取技能
    public SkillInterface GetSkillInfo(SkillEnum skillEnum)
    {
        SkillInterface skill = null;

        switch (skillEnum)
        {
            case SkillEnum.ShieldTime:
                skillInterfaceDictionary.TryGetValue("ShieldTime", out skill);
                break;
            case SkillEnum.ArrowNums:
                skillInterfaceDictionary.TryGetValue("ArrowNums", out skill);
                break;
            case SkillEnum.MagnetTime:
                skillInterfaceDictionary.TryGetValue("MagnetTime", out skill);
                break;

            case SkillEnum.NormalHP:
                skillInterfaceDictionary.TryGetValue("NormalHP", out skill);
                break;
            case SkillEnum.RunModelHP:
                skillInterfaceDictionary.TryGetValue("RunModelHP", out skill);
                break;

            case SkillEnum.RunModelTime:
                skillInterfaceDictionary.TryGetValue("RunModelTime", out skill);
                break;
            case SkillEnum.NormalTime:
                skillInterfaceDictionary.TryGetValue("NormalTime", out skill);
                break;

        }
        return skill;
       
    }


    /// <summary>
    /// The enum must map to a loaded skill: for ADBuff or a missing key, skill stays null and the
    /// CheckInfo call throws.
    /// </summary>
    public bool GetSkillHasChangeState(SkillEnum skillEnum)
    {
        SkillInterface skill = null;

        switch (skillEnum)
        {
            case SkillEnum.ShieldTime:
                skillInterfaceDictionary.TryGetValue("ShieldTime", out skill);
                break;
            case SkillEnum.ArrowNums:
                skillInterfaceDictionary.TryGetValue("ArrowNums", out skill);
                break;
            case SkillEnum.MagnetTime:
                skillInterfaceDictionary.TryGetValue("MagnetTime", out skill);
                break;

            case SkillEnum.NormalHP:
                skillInterfaceDictionary.TryGetValue("NormalHP", out skill);
                break;
            case SkillEnum.RunModelHP:
                skillInterfaceDictionary.TryGetValue("RunModelHP", out skill);
                break;

            case SkillEnum.RunModelTime:
                skillInterfaceDictionary.TryGetValue("RunModelTime", out skill);
                break;
            case SkillEnum.NormalTime:
                skillInterfaceDictionary.TryGetValue("NormalTime", out skill);
                break;
        }
        return skill.CheckInfo();
    }




    /// <summary>
    /// There is no early exit, so CheckInfo runs on every skill and each hasEnable flag is updated.
    /// </summary>
    public bool CheckAllSkillHasChange()
    {
        bool hasChange = false;
        foreach (SkillInterface item in skillInterfaceDictionary.Values)
        {
            if (item.CheckInfo())
            {
                hasChange = true;
            }

            
        }

        return hasChange;
    }

    /// <summary>
    /// Returns the manager's own dictionary, so changes made by callers alter its contents.
    /// </summary>
    public Dictionary<string,SkillInterface> GetAllSkillInfo() {
        return skillInterfaceDictionary;
    }

}
