/*
 * Runs one tutorial step: it lifts the taught object above a dim background, points a hand at it,
 * and can show an explanation, pause and play audio. SetStartTeach picks the TeachStage whose
 * teachEnum matches the given TeachStep and calls SetShowCurTeach. SetEndTeach reverses this
 * through SetHideTeach and closes the panel. curTeachStage links the two calls, so SetEndTeach
 * does nothing when no stage started.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelTutorial : MonoBehaviour
{
    public RectTransform bgRTF;
    public RectTransform handParentRTF;
    public DoScale handDoScale;
    public DoMoveRect handDoMoveRectUp;
    public DoMoveRect handDoMoveRectDown;
    public Text explainText;
    public Transform explainTF;
    public GameObject birdObj;
    private Transform thisTF;
	public Transform upfinger;
	public Transform downfinger;
    [System.NonSerialized]
    public bool isTeaching = false;
    /// <summary>
    /// Null outside a step: set by SetStartTeach and cleared by SetEndTeach.
    /// </summary>
    private TeachStage curTeachStage = null;
    public TeachStage[] teachStages;//hand to teach step---
    int sortingOrder;
    /// <summary>
    /// Indexed by ExplainEnum: 0 top, 1 middle, 2 bottom.
    /// </summary>
    public Vector3[] explainPos = new Vector3[3];
  
	public  enum HandEnum
	{
		Click=0,
		Drag=1,
	}

	public enum ExplainEnum
	{
		Top =0,
		Middle =1,
		Bottom =2,
	}
	[System.Serializable]
    public class TeachStage
    {
        public TeachEnum teachEnum;//teach trigger
        [System.NonSerialized]
        public TeachStep _teachStep;//hand to talk step---
        public string explainString;
        public ExplainEnum _explainEnum;//tip location,top or middle or bottom
        public bool isPause;
        public bool isHideexplainTF;
        public bool isNeedSetPos;
		[VisibilityWithBool("isNeedSetPos", true)]
        public Vector3 pos;
        public AudioClip audioClip;
        public bool isBgTransparent = false;
    }


    void Awake()
    {
        thisTF = transform;
        // Taught renderers are raised to one above this canvas order.
        sortingOrder = GetComponent<Canvas>().sortingOrder;
    }

    void OnEnable()
    {
        handParentRTF.gameObject.SetActive(false);
    }

    public void SetStartTeach(TeachStep teachMove)
    {
        curTeachStage = null;
        for (int i = 0; i < teachStages.Length; i++)
        {
            // The first matching stage wins. With no match it logs and leaves isTeaching
            // unchanged.
            if (teachStages[i].teachEnum == teachMove.teachEnum)
            {
                curTeachStage = teachStages[i];
                break;
            }
        }
        if (curTeachStage == null)
        {
            Debug.Log("not found teachStage,teachEnum is " + teachMove.teachEnum);
            return;
        }
        isTeaching = true;
        curTeachStage._teachStep = teachMove;
        SetShowCurTeach();
    }

    public void ShowTip(TeachStep teachMove){
		birdObj.SetActive (false);
		SetStartTeach (teachMove);
	}

    public void SetEndTeach()
    {
        if (curTeachStage == null)
            return;
        SetHideTeach();
		birdObj.SetActive (true);
        isTeaching = false;
        curTeachStage = null;
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelTutorial);
    }

    private void SetHideTeach()
    {
        // Restores the original parent, renderer order and unit scale, then places the object
        // right after OriginalTopTF, or first if there is none. The unpause mirrors the pause in
        // SetShowCurTeach for isPause stages.
        curTeachStage._teachStep.TeachTF.SetParent(curTeachStage._teachStep.OriginalParentTF);
        if (curTeachStage._teachStep.setSortingOrder)
            SetSortingOrder(curTeachStage._teachStep.TeachTF, curTeachStage._teachStep.oriSortingOrder);
        curTeachStage._teachStep.TeachTF.localScale = Vector3.one;
        if (curTeachStage._teachStep.OriginalTopTF == null)
        {
            curTeachStage._teachStep.TeachTF.SetSiblingIndex(0);
        }
        else
            curTeachStage._teachStep.TeachTF.SetSiblingIndex(curTeachStage._teachStep.OriginalTopTF.GetSiblingIndex() + 1);
        if (curTeachStage.isPause)
        {
            TimeScale.SetPause(false);
        }
    }

    private void SetShowCurTeach()
    {
        // Reparenting under this panel and placing the object right after bgRTF draws it just
        // above the dim background.
        curTeachStage._teachStep.TeachTF.SetParent(thisTF);
        if (curTeachStage._teachStep.setSortingOrder)
        {
            // The original order is read from the first renderer only, and SetHideTeach restores
            // it to all of them.
            curTeachStage._teachStep.oriSortingOrder = GetSortingOrder(curTeachStage._teachStep.TeachTF);
            SetSortingOrder(curTeachStage._teachStep.TeachTF, sortingOrder + 1);
        }
        Vector3 handPos = Vector3.zero;
        if (curTeachStage.isNeedSetPos)
        {
            handPos = curTeachStage._teachStep.TeachTF.TransformPoint(curTeachStage.pos);
        }
        else
        {
            handPos = curTeachStage._teachStep.TeachTF.position;
        }
        // The hand keeps its own z; only x and y follow the target.
        handPos.z = handParentRTF.position.z;
        handParentRTF.position = handPos;
        handParentRTF.gameObject.SetActive(true);
        curTeachStage._teachStep.TeachTF.SetSiblingIndex(bgRTF.GetSiblingIndex() + 1);
        if (!curTeachStage.isHideexplainTF)
        {
            explainTF.gameObject.SetActive(true);
            explainText.text = curTeachStage.explainString;
            explainTF.localPosition = explainPos[(int)curTeachStage._explainEnum];
        }
        else
        {
            explainTF.gameObject.SetActive(false);
        }

        if (curTeachStage.isPause)
        {
            TimeScale.SetPause(true);
        }
        SoundManager.self.SetTeachAudioPlay(curTeachStage.audioClip);
        if (curTeachStage.isBgTransparent)
        {
            var tempColor = bgRTF.GetComponent<Image>().color;
            tempColor.a = 0;
            bgRTF.GetComponent<Image>().color = tempColor;
        }
    }
    void SetSortingOrder(Transform targetTF, int sortingOrder)
    {
        Renderer[] targetRendereds = targetTF.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < targetRendereds.Length; i++)
        {
            targetRendereds[i].sortingOrder = sortingOrder;
        }
    }
    int GetSortingOrder(Transform targetTF)
    {
        Renderer[] targetRendereds = targetTF.GetComponentsInChildren<Renderer>(true);
        // Logs an error and returns -1 when the object has no renderers.
        if (targetRendereds.Length <= 0)
        {
            Debug.LogError("引导教程不需要设置sortingorder,你设置了也没用");
            return -1;
        }
        return targetRendereds[0].sortingOrder;
    }
}
