/*
 * Shows the player's health as up to three icon objects, with a background layout that depends on
 * UiManager's game mode. The first instance to wake becomes the static _instance. SetHPUI clamps
 * any value to the 0 to 3 range before toggling the icons.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHPScript : MonoBehaviour
{

    public GameObject[] image;
    public Sprite gray;
    public GameObject[] bacs;
    int maxHP = 3;
    int maxNormalHP = 2;
    int maxRunModelHP = 2;
    int model = 2;
    public static UIHPScript _instance = null;
    void Start()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }
    /// <summary>
    /// Awake runs before Start, so _instance is usually set here. The check in Start only covers
    /// the case where it is still unset.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    //设置hp图片背景
    void RefreshBac()
    {
        if (UiManager.model == 1)
        {
            for (int i = 0; i < bacs.Length; i++)
            {
                // Only backgrounds with an index below the mode's max minus one are shown. With
                // both maxima at 2, only bacs[0] stays active in either mode.
                if (i < maxRunModelHP - 1)
                {
                    bacs[i].SetActive(true);
                }
                else
                {
                    bacs[i].SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < bacs.Length; i++)
            {
                if (i < maxNormalHP - 1)
                {
                    bacs[i].SetActive(true);
                }
                else
                {
                    bacs[i].SetActive(false);
                }
            }
        }

    }


    public void SetHPUI(int _hp)
    {
        // The value is clamped to 0..maxHP, so -2 shows no icons and 5 shows all three. The image
        // array needs at least three entries.
        if (_hp >= maxHP)
        {
            _hp = maxHP;
        }
        if (_hp < 0)
        {
            _hp = 0;
        }

        // Exactly one of these branches matches the clamped value, and each switches on the first
        // _hp icons and off the rest.
        if (_hp == 0)
        {
            image[0].SetActive(false);
            image[1].SetActive(false);
            image[2].SetActive(false);
        }
        if (_hp == 1)
        {
            image[0].SetActive(true);
            image[1].SetActive(false);
            image[2].SetActive(false);

        }
        if (_hp == 2)
        {
            image[0].SetActive(true);
            image[1].SetActive(true);
            image[2].SetActive(false);

        }
        if (_hp == 3)
        {
            image[0].SetActive(true);
            image[1].SetActive(true);
            image[2].SetActive(true);
        }
    }
}
