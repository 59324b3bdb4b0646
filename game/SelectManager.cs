using System.Collections;
using UnityEngine;

/// <summary>
/// The 3D select scene behind the hero and pet screens: the hero models (uiPlayers), the pet
/// models, the platform, background and camera. nowPage is the screen it serves (1 heroes,
/// 2 pets); isUpdate is set while the upgrade view has the camera close up.
/// Prefab: Resources/UI/SelectManager.
/// </summary>
public class SelectManager : MonoBehaviour
{
    private static SelectManager _self;
    public static SelectManager self
    {
        get
        {
            if (_self == null)
            {
                Instantiate(Resources.Load("UI/SelectManager"));
            }
            return _self;
        }
    }

    public UiPlayer[] uiPlayers;
    public GameObject[] pet;
    public Transform cameraTf;
    public GameObject bg;
    public GameObject tai;
    public SelectGroundCamera groundCamera;
    // Where a model slides in from, relative to its place.
    public Vector3 comeInOffset = new Vector3(0, 0, 5);
    public float moveTime = 0.3f;
    [System.NonSerialized]
    public bool isUpdate;
    [System.NonSerialized]
    public int nowPage = 1;

    void Awake()
    {
        _self = this;
        DontDestroyOnLoad(gameObject);
    }

    public void StartAoteman()
    {
        nowPage = 1;
        isUpdate = false;
        ShowScene();
        ClosePet();
        ChangeRole(false);
        SetComeIn();
        UpdateWeapon();
    }

    public void StartPet()
    {
        nowPage = 2;
        isUpdate = false;
        ShowScene();
        ChangeRole(false);
        ShowPet();
        MoveTo(pet[DataManager.Instance.curPetI].transform, Vector3.zero, true);
    }

    /// <summary>
    /// Shows only the current hero.
    /// </summary>
    public void ChangeRole(bool inUpgrade)
    {
        for (int i = 0; i < uiPlayers.Length; i++)
        {
            uiPlayers[i].gameObject.SetActive(i == DataManager.Instance.curPlayerI);
        }
        if (inUpgrade)
        {
            uiPlayers[DataManager.Instance.curPlayerI].SetAnimParam(UiPlayerState.OnlyIdle);
        }
    }

    /// <summary>
    /// The current hero slides into its place.
    /// </summary>
    public void SetComeIn()
    {
        MoveTo(uiPlayers[DataManager.Instance.curPlayerI].transform, Vector3.zero, true);
    }

    public void CloseRole()
    {
        foreach (UiPlayer p in uiPlayers)
        {
            p.gameObject.SetActive(false);
        }
    }

    public void ShowPet()
    {
        for (int i = 0; i < pet.Length; i++)
        {
            pet[i].SetActive(i == DataManager.Instance.curPetI);
        }
    }

    public void ClosePet()
    {
        foreach (GameObject p in pet)
        {
            p.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the pet the screen has just moved to; showMain lets it slide in from the side it
    /// comes from.
    /// </summary>
    public void movePet(bool forward, bool showMain)
    {
        ShowPet();
        if (showMain)
        {
            Vector3 from = forward ? comeInOffset : Vector3.zero - comeInOffset;
            Transform tf = pet[DataManager.Instance.curPetI].transform;
            tf.localPosition = from;
            MoveTo(tf, Vector3.zero, false);
        }
    }

    public void PetClickAni()
    {
        Animator ani = pet[DataManager.Instance.curPetI].GetComponentInChildren<Animator>();
        if (ani != null)
        {
            ani.Play("pet_1");
        }
    }

    /// <summary>
    /// Back from the pet upgrade view: the hero stands beside the pet again.
    /// </summary>
    public void retunPet()
    {
        isUpdate = false;
        ChangeRole(false);
        ShowPet();
    }

    public void UpdateCamera(Vector3 target, bool toUpgrade)
    {
        isUpdate = toUpgrade;
        MoveTo(cameraTf, target, false);
    }

    public void PetUpdateCamera(Vector3 target, bool toUpdate)
    {
        UpdateCamera(target, toUpdate);
    }

    /// <summary>
    /// Hides the whole select scene while another screen is up.
    /// </summary>
    public void Close()
    {
        StopAllCoroutines();
        isUpdate = false;
        CloseRole();
        ClosePet();
        tai.SetActive(false);
        bg.SetActive(false);
    }

    /// <summary>
    /// Each hero model holds the weapon chosen for it.
    /// </summary>
    public void UpdateWeapon()
    {
        for (int i = 0; i < uiPlayers.Length && i < DataManager.Instance._savePlayers.Length; i++)
        {
            GameObject[] weapons = uiPlayers[i].weapons;
            for (int j = 0; j < weapons.Length; j++)
            {
                weapons[j].SetActive(j == DataManager.Instance._savePlayers[i].weaponI);
            }
        }
    }

    void ShowScene()
    {
        cameraTf.gameObject.SetActive(true);
        bg.SetActive(true);
        tai.SetActive(true);
    }

    void MoveTo(Transform tf, Vector3 to, bool fromOffset)
    {
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(Move(tf, to, fromOffset));
        }
        else
        {
            tf.localPosition = to;
        }
    }

    IEnumerator Move(Transform tf, Vector3 to, bool fromOffset)
    {
        Vector3 from = fromOffset ? to + comeInOffset : tf.localPosition;
        for (float t = 0; t < moveTime; t += Time.unscaledDeltaTime)
        {
            tf.localPosition = from + (to - from) * (t / moveTime);
            yield return null;
        }
        tf.localPosition = to;
    }
}
