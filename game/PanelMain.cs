/*
 * Runs the main menu panel. On each enable the Init coroutine hides the pet, logo and buttons,
 * then reveals them in turn with waitTime pauses. After that it requests an ad page when online,
 * or shows the offline panel while DataManager's isShowOnLine flag is unset, and finally runs any
 * MissionOrderCensor found on LAldenia. Enabling pushes a back action onto UIManager.PanelAction,
 * and disabling pops the last entry. Button handlers log page events, play sounds and switch
 * panels through UIManager. Channel login buttons subscribe to LAldenia.OnChannelLoginListener and
 * hide themselves on success.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class PanelMain : MonoBehaviour
{
    public Button btnShowButton;
    public Animator pet;
    public Animator logo;
    public GameObject[] allButton;

    public float waitTime = 0f;
    public Text mainmenu_ID;

    bool isShowAdPage;

    public Transform panelOnline;
    public Transform panelCode;
    public Transform panelCode4399;
    public Transform mailTips;

    //首次登录渠道绑定按钮
    public Button btnAnZhi;
    public Button btn360;
    public Button btn4399;

    public Text activityText;
    public RectTransform activityRect;

    void Awake()
    {
        mainmenu_ID.text = string.Format("用户编号:{0}", LAldenia.Instance.UID);

        // Any positive mail count shows the tip; zero or less hides it.
        LAldenia.Instance.SetMailCountListener(num =>
        {
            if (num > 0) mailTips.gameObject.SetActive(true);
            else mailTips.gameObject.SetActive(false);
        });

        // Set only in Awake, so the ad page is requested at most once per panel instance, even
        // though Init reruns on every enable.
        isShowAdPage = false;

        GetServerParam();
    }

    void OnEnable()
    {
        // After the menu has been passed once, the reveal pauses drop to zero.
        if (Singleton<Version>.mInstance.hadPassMain)
        {
            waitTime = 0f;
        }

        StartCoroutine(Init());

        // Each enable pushes a back action that exits the game; OnDisable removes the last entry,
        // which is this action only if no other panel pushed one after it.
        Singleton<UIManager>.mInstance.PanelAction.Add(() => {

            OnClickExit();
        });

        if (DataManager.Instance.isPassStartCG)
        {
            DataManager.Instance.selectChapterI = 0;
        }


        //隐藏首次登录绑定按钮
        btnAnZhi.gameObject.SetActive(false);
        btn360.gameObject.SetActive(false);
        btn4399.gameObject.SetActive(false);

        // Of these checks, only SetJudge4399Channel re-shows a button, and only when
        // LChannelID.Is4399 holds.
        SetJudgeAnZhiChannel();
        SetJudge360Channel();
        SetJudge4399Channel();
    }

    void Start()
    {
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelLoading);
    }

    IEnumerator Init()
    {
        pet.gameObject.SetActive(false);
        logo.gameObject.SetActive(false);

        for (int i = 0; i < allButton.Length; i++)
        {
            allButton[i].SetActive(false);
        }

		pet.gameObject.SetActive(true);

        // On later visits, pet_1 and logo_idle are played directly.
        if (Singleton<Version>.mInstance.hadPassMain)
        {
            pet.Play("pet_1");
        }

        yield return new WaitForSeconds(waitTime);
		logo.gameObject.SetActive(true);

        if (Singleton<Version>.mInstance.hadPassMain)
        {
            logo.Play("logo_idle");
        }

        yield return new WaitForSeconds(waitTime);

        // The buttons are revealed after this step, whichever branch runs.
        if (LAldenia.Instance.IsHaveInternet)
        {
            if (!isShowAdPage)
            {
                isShowAdPage = true;
                LAldenia.Instance.GetAdPage();
            }
        }
        else
        {
            if (!DataManager.Instance.isShowOnLine)
            {
			    DataManager.Instance.isShowOnLine = true;
                panelOnline.gameObject.SetActive(true);
            }
        }

        for (int i = 0; i < allButton.Length; i++)
        {
            allButton[i].SetActive(true);
        }

        MissionOrderCensor moc = LAldenia.Instance.GetComponent<MissionOrderCensor>();
        if (moc != null)
        {
            moc.ProcessMissionOrder();
        }
    }

    public void OnClickStart()
    {
        Logment.Instance.SetPageLog(false, "开始界面", "开始游戏", Singleton<UIManager>.mInstance.beforePanelName);
        SoundManager.self.SetEffectAC(SoundManager.self.start);

        // The flag is saved before the CG level loads, so later starts go straight to the role
        // selection panel.
        if (!DataManager.Instance.isPassStartCG)
        {
            DataManager.Instance.isPassStartCG = true;
            DataManager.Instance.SetSaveData();

            LevelManger.Instance.LoadGameLevelByName("111_CG");
            Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelMain);
        }
        else
        {
            Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelMain);
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelSelectAoteman);
        }

        // Makes the next enable skip the reveal pauses.
        Singleton<Version>.mInstance.hadPassMain = true;
    }

    public void OnClickShowButton(bool isShow)
    {
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        btnShowButton.gameObject.SetActive(isShow);
    }

    public void OnClickSetting()
    {
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelGameSetting);
    }

    public void OnClickExit()
    {
        SoundManager.self.SetEffectAC(SoundManager.self.exit);

        Payment.Instance.ExitGame();
    }

    void OnDisable()
    {
        // The count check keeps RemoveAt off an empty list.
        if (Singleton<UIManager>.mInstance.PanelAction.Count >= 1)
        {
            Singleton<UIManager>.mInstance.PanelAction.RemoveAt(Singleton<UIManager>.mInstance.PanelAction.Count - 1);
        }
    }

    void OnDestroy()
    {
        // The listener is static on LAldenia, so both handlers are removed to stop callbacks
        // reaching a destroyed panel.
        LAldenia.OnChannelLoginListener -= SetAnZhiLoginSuccess;
        LAldenia.OnChannelLoginListener -= Set360LoginSuccess;
    }

    public void OnClickService()
    {
        LAldenia.Instance.OpenKefu();
    }

    public void OnClickConvert()
    {
        panelCode.gameObject.SetActive(true);
    }

    public void OnClickConvert4399()
    {
        Logment.Instance.SetPageLog(false, "开始界面", "兑换4399", Singleton<UIManager>.mInstance.beforePanelName);
        panelCode4399.gameObject.SetActive(true);
    }

    public void OnClickEmail() 
    {
        LAldenia.Instance.ShowMailDialog("normal");
    }

    public void OnClickActivity()
    {
        // A false result means no activity page was shown; the message then depends on whether
        // there is internet.
        if (!LAldenia.Instance.ShowActivityPage(false))
        {
            if (LAldenia.Instance.IsHaveInternet)
            {
                activityRect.gameObject.SetActive(true);
                activityText.text = "活动暂未开启，敬请期待";
            }
            else
            {
                activityRect.gameObject.SetActive(true);
                activityText.text = "数据异常，请检查你的网络";
            }
        }
    }

    public void OnClickLogin()
    {
        Logment.Instance.SetPageLog(false, "开始界面", "登录按钮", Singleton<UIManager>.mInstance.beforePanelName);

        Canvas3DManager.Instance.ChangeCamera(1);

        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelMain);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelSevenLogin);
    }


    void GetServerParam()
    {
    }

    void SetJudgeAnZhiChannel ()
    {
    }

    public void SetAnZhiLoginFunc ()
    {
        // Removed first, so repeated taps keep one handler; OnDestroy removes it.
        LAldenia.OnChannelLoginListener -= SetAnZhiLoginSuccess;
        LAldenia.OnChannelLoginListener += SetAnZhiLoginSuccess;
        LSDKManager.Instance.sdkInstance.Login();
        
    }

    /// <summary>
    /// Success records the channel login and hides the bind button; failure leaves the button
    /// visible for another try.
    /// </summary>
    void SetAnZhiLoginSuccess(bool issuccess)
    {
        if (issuccess)
        {
            DataManager.Instance.loginChannelSuccess = true;
            btnAnZhi.gameObject.SetActive(false);
        }
        else
        {
        }
    }

    void SetJudge360Channel ()
    {
    }

    void SetJudge4399Channel ()
    {
        if (LChannelID.Is4399)
        {
            btn4399.gameObject.SetActive(true);
        }

    }

    public void Set360LoginFunc() {
        LAldenia.OnChannelLoginListener -= Set360LoginSuccess;
        LAldenia.OnChannelLoginListener += Set360LoginSuccess;
        LSDKManager.Instance.sdkInstance.Login();
    }

    void Set360LoginSuccess(bool issuccess)
    {
        if (issuccess)
        {
            DataManager.Instance.loginChannelSuccess = true;
            btn360.gameObject.SetActive(false);
        }
        else
        {
        }
    }
}
