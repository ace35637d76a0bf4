/*
 * Lays out EnhanceItem cells along animation curves driven by one shared horizontal value. Each
 * cell samples the position, scale and depth curves at that value plus its own CenterOffSet. Start
 * gives each cell its offset and centres the starting item without a tween. Buttons and item picks
 * tween the value by multiples of dFactor during Update. Drags move the value directly, and the
 * drag end snaps to the nearest cell and tells the parent UISkillPanel. canChangeItem blocks any
 * new target until the running tween ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class EnhanceScrollView : MonoBehaviour {

	/// <summary>
	/// Selects which drag component Start wires to this view, and whether EnableDrag adds a drag
	/// controller at all.
	/// </summary>
	public InputSystemType inputType;

    /// <summary>
    /// Show Cell's Scale Animation Curve.
    /// </summary>
	public AnimationCurve scaleCurve;

    /// <summary>
    /// Show Cell's Position Animation Curve. 
    /// </summary>
	public AnimationCurve positionCurve;
    
    /// <summary>
    /// Depth Curve.
    /// </summary>
    public AnimationCurve depthCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));

    public float cellWidth = 10f;
    /// <summary>
    /// Recomputed in Start as cellWidth times the item count, so 10 wide and 5 items give 50;
    /// position curve samples are scaled by it.
    /// </summary>
    private float totalHorizontalWidth = 500;
	public float yFixedPositionValue = 46f;

    /// <summary>
    /// Lerp Duration.
    /// </summary>
	public float lerpDuration = 0.2f;


    [Tooltip("The Start center index")]
    public int startCenterIndex = 0;
    /// <summary>
    /// Update advances the tween only while this is true.
    /// </summary>
    public bool enableLerpTween = true;
    private float mCurrentDuration = 0;
    /// <summary>
    /// Cleared when a move starts and set again only when TweenViewToTarget finishes.
    /// </summary>
    private bool canChangeItem = true;
    /// <summary>
    /// Spacing between neighbouring cell offsets: 1 divided by the item count, rounded to four
    /// decimals; 3 items give 0.3333.
    /// </summary>
    private float dFactor = 0.2f;
    private int mCenterIndex;
    /// <summary>
    /// Start point of the running tween.
    /// </summary>
    private float originHorizontalValue = 0.1f;
    /// <summary>
    /// Current horizontal value; during a tween it holds the end point.
    /// </summary>
    public float curHorizontalValue = 0.5f;
    private int depthFactor = 5;

    #region 滑动条件相关

    private EnhanceItem curCenterItem;
    private EnhanceItem preCenterItem;
    [Tooltip("Camera for drag ray cast")]
    public Camera sourceCamera;

    private EnhanceScrollViewDragController dragController;
    /// <summary>
    /// A copy sorted by x position, so sorting never reorders listEnhanceItems, whose indices the
    /// buttons and the skill panel use.
    /// </summary>
    List<EnhanceItem> listSortedItems = new List<EnhanceItem>();

    private UISkillPanel skillPanel;
    public List<EnhanceItem> listEnhanceItems;
    /// <summary>
    /// Converts drag pixels into horizontal value; 100 pixels times 0.001 moves it by 0.1.
    /// </summary>
    public float factor = 0.001f;

    #endregion

    /// <summary>
    /// Only the NGUIAndWorldInput mode attaches a drag controller, and it needs sourceCamera; in
    /// UGUI mode, enabling does nothing here.
    /// </summary>
    public void EnableDrag(bool isEnabled) {
        if (isEnabled) {
            if (inputType.Equals(InputSystemType.NGUIAndWorldInput)) {
                if (sourceCamera == null) {
                    Debug.LogError("## Source Camera for drag scroll view is null ##");
                    return;
                }

                if (dragController == null) {
                    dragController = gameObject.AddComponent<EnhanceScrollViewDragController>();
                }
                dragController.enabled = true;
                dragController.SetTargetCameraAndMask(sourceCamera, (1 << LayerMask.NameToLayer("UI")));
            }
        }
        else {
            if (dragController != null) {
                dragController.enabled = false;
            }
        }
    }

    /// <summary>
    /// Assigned in Awake, so the last view to awaken is the one GetInstance returns.
    /// </summary>
    private static EnhanceScrollView instance;

    public static EnhanceScrollView GetInstance {
        get { return instance; }
    }

    

    void Awake() {
        instance = this;
    }

    void Start() {
        canChangeItem = true;
        int listCount = listEnhanceItems.Count;
        // With 5 items: 1/5 × 10000 = 2000, rounded and scaled back, gives 0.2.
        dFactor = Mathf.RoundToInt(1.0f / listCount * 10000) * 0.0001f;

        //Init Index
        mCenterIndex = listCount / 2;
        if (listCount % 2 == 0) {
            mCenterIndex = listCount / 2 - 1;
        }
        int realIndex = 0;
        // realIndex counts up while i counts down, so with 5 items and dFactor 0.2, item 4 gets
        // offset 0.4, item 2 gets 0, and item 0 gets -0.4.
        for (int i = listCount - 1; i >= 0; i--) {
            listEnhanceItems[i].CurveOffSetIndex = i;
            listEnhanceItems[i].CenterOffSet = dFactor * (mCenterIndex - realIndex);
            listEnhanceItems[i].SetSelectState(false);
            GameObject sItem = listEnhanceItems[i].gameObject;
            if (inputType == InputSystemType.NGUIAndWorldInput) {
                DragEnhanceView dragItem = sItem.GetComponent<DragEnhanceView>();
                if (dragItem != null) {
                    dragItem.SetScrollView(this);
                }
            }
            else {
                UDragEnhanceView udragItem = sItem.GetComponent<UDragEnhanceView>();
                if (udragItem != null) {
                    udragItem.SetScrollView(this);
                }
            }
            realIndex++;
        }
       
        // An out-of-range start index falls back to the computed middle item.
        if (startCenterIndex < 0 || startCenterIndex >= listCount) {
            Debug.LogError("## startCenterIndex < 0 || startCenterIndex >= listEnhanceItems.Count  out of index ##");
            startCenterIndex = mCenterIndex;
        }

        // 按位置排列的Enhance Item 初始数据
        listSortedItems = new List<EnhanceItem>(listEnhanceItems.ToArray());

        totalHorizontalWidth = cellWidth*listCount;

        // 显示的Enhance Item
        curCenterItem = listEnhanceItems[startCenterIndex];
        // Chosen so the centre item samples its curves at 0.5, the peak of the default depth
        // curve; an offset of 0.4 gives a value of 0.1, and 0.1 + 0.4 = 0.5.
        curHorizontalValue = 0.5f - curCenterItem.CenterOffSet;
        LerpTweenToTarget(0, curHorizontalValue);

        // The parent must carry a UISkillPanel, because OnDragEnhanceViewEnd calls it.
        skillPanel = transform.parent.GetComponent<UISkillPanel>();

        EnableDrag(true);
    }

    /// <summary>
    /// Without a tween, it sorts, applies the target at once and updates the selection; with a
    /// tween, it records both end points and resets the timer for Update. Either way,
    /// enableLerpTween then matches needTween.
    /// </summary>
    private void LerpTweenToTarget(float originValue, float targetValue, bool needTween = false) {
        if (!needTween) {
            SortEnhanceItem();
            originHorizontalValue = targetValue;
            UpdateEnhanceScrollView(targetValue);
            OnTweenOver();
        }
        else {
            originHorizontalValue = originValue;
            curHorizontalValue = targetValue;
            mCurrentDuration = 0;
        }
        enableLerpTween = needTween;
    }

    public void DisableLerpTween() {
        enableLerpTween = false;
    }

    /// <summary>
    /// Each cell gets its x from the position curve times the total width, plus scale and depth,
    /// all sampled at fValue plus its offset.
    /// </summary>
    public void UpdateEnhanceScrollView(float fValue) {
        for (int i =0;i< listEnhanceItems.Count;i++) {
            EnhanceItem cell = listEnhanceItems[i];

            float xPos = GetXPosValue(fValue, cell.CenterOffSet);
            // show cell scale animation 
            float scale = GetScaleValue(fValue, cell.CenterOffSet);

            // The default depth curve rises from 0 at 0 to 1 at 0.5 and falls back to 0 at 1, so
            // the centred cell gets the highest depth.
            float depthScale = depthCurve.Evaluate(fValue + cell.CenterOffSet);

            cell.UpdateScrollViewItems(xPos, depthScale, depthFactor, listEnhanceItems.Count, yFixedPositionValue, scale);
        }
    }

    void Update() {
        if (enableLerpTween) {
            TweenViewToTarget();
        }
    }

    /// <summary>
    /// Elapsed time is clamped to lerpDuration, so the last frame lands exactly on the target; at
    /// 0.1 s of a 0.2 s tween, the value is halfway.
    /// </summary>
    private void TweenViewToTarget() {

        mCurrentDuration += Time.deltaTime;

        if (mCurrentDuration > lerpDuration) {
            mCurrentDuration = lerpDuration;
        }
        // lerp time t
        float t = mCurrentDuration / lerpDuration;
        // lerp target value
        float lerpValue = Mathf.Lerp(originHorizontalValue, curHorizontalValue, t);

        UpdateEnhanceScrollView(lerpValue);

        // Ending the tween reopens item changes and marks the new centre as selected.
        if (mCurrentDuration >= lerpDuration) {
            canChangeItem = true;
            enableLerpTween = false;
            OnTweenOver();
        }
    }

    private void OnTweenOver() {
        if (preCenterItem != null) {
            preCenterItem.SetSelectState(false);
        }

        if (curCenterItem != null) {
            curCenterItem.SetSelectState(true);
        }
    }

    // 缩放值计算
    private float GetScaleValue(float sliderValue, float added) {
        return scaleCurve.Evaluate(sliderValue + added);
    }

    // 位置值计算
    private float GetXPosValue(float sliderValue, float added) {
        return positionCurve.Evaluate(sliderValue + added) * totalHorizontalWidth;
    }

    // 计算OffSetX值
    private int GetMoveCurveFactorCount(EnhanceItem preCenterItem, EnhanceItem newCenterItem) {
        SortEnhanceItem();
        int moveRealIndexCount = Mathf.Abs(newCenterItem.RealIndex) - Mathf.Abs(preCenterItem.RealIndex);
        return Mathf.Abs(moveRealIndexCount);
    }

    /// <summary>
    /// Orders items by ascending local x.
    /// </summary>
    static public int SortPosition(EnhanceItem a, EnhanceItem b) {
        Vector3 localA = a.transform.localPosition;
        return localA.x.CompareTo(b.transform.localPosition.x);
    }

    private void SortEnhanceItem() {
        listSortedItems.Sort(SortPosition);
        for (int i = listSortedItems.Count - 1; i >= 0; i--) {
            listSortedItems[i].RealIndex = i;
        }
    }

    // 标记目标item
    public void SetHorizontalTargetItemIndex(EnhanceItem selectItem) {
        if (!canChangeItem) {
            return;
        }
        if (curCenterItem == selectItem) {
            return;
        }
        canChangeItem = false;

        preCenterItem = curCenterItem;
        curCenterItem = selectItem;

        // The x of the centre slot; an item to its right lowers the value, which slides the row
        // left.
        float horMax = positionCurve.Evaluate(0.5f) * totalHorizontalWidth;

        bool isLeft = false;
        if (selectItem.transform.localPosition.x > horMax) {
            isLeft = true;
        }
        int factorCount = GetMoveCurveFactorCount(preCenterItem, selectItem);

        float targetValue = 0f;
        if (isLeft) {
            // With dFactor 0.2 and a two-slot move, the value drops by 0.4.
            targetValue = -dFactor * factorCount;
        }
        else {
            targetValue = dFactor * factorCount;
        }

        float originValue = curHorizontalValue;
        LerpTweenToTarget(originValue, curHorizontalValue + targetValue, true);
    }

    // R按钮点击处理
    public int OnBtnRightClick() {
        if (canChangeItem) {
            int targetItemIndex = curCenterItem.CurveOffSetIndex + 1;
            if (targetItemIndex > listEnhanceItems.Count - 1) {
                targetItemIndex = 0;
            }
            SetHorizontalTargetItemIndex(listEnhanceItems[targetItemIndex]);
            return targetItemIndex;
        }
        return 0;
    }

    // L按钮点击处理
    public int OnBtnLeftClick() {
        if (canChangeItem) {
            int targetItemIndex = curCenterItem.CurveOffSetIndex - 1;
            if (targetItemIndex < 0) {
                targetItemIndex = listEnhanceItems.Count - 1;
            }
            SetHorizontalTargetItemIndex(listEnhanceItems[targetItemIndex]);
            return targetItemIndex;
        }
        return 0;
    }

    // 拖拽移动处理
    public void OnDragEnhanceViewMove(Vector2 delta) {
        if (Mathf.Abs(delta.x) > 0) {
            curHorizontalValue += delta.x * factor;
            LerpTweenToTarget(0, curHorizontalValue);
        }
    }

    /// <summary>
    /// Snaps to the item whose distance from 0.5 best matches the value's fractional part. With 5
    /// items and offsets -0.4 to 0.4, a value of 0.27 picks item 3 (offset 0.2, distance 0.3), and
    /// the target becomes 0 + 0.3 = 0.3.
    /// </summary>
    public void OnDragEnhanceViewEnd() {
        int closestIndex = 0;
        float temp = curHorizontalValue - (int)curHorizontalValue;
        float minDelta = float.MaxValue;
        // Positive values compare against +0.5 and negative values against -0.5.
        float closestVal = 0.5f * (curHorizontalValue < 0 ? -1 : 1);
        for (int i = 0; i < listEnhanceItems.Count; i++) {
            float delta = Mathf.Abs(Mathf.Abs(temp) - Mathf.Abs(closestVal - listEnhanceItems[i].CenterOffSet));
            if (delta < minDelta) {
                closestIndex = i;
                minDelta = delta;
            }
        }

        originHorizontalValue = curHorizontalValue;
        // Keeps the integer part and replaces the fraction, so the chosen cell samples its curves
        // at 0.5 plus a whole number.
        float targetValue = (int)curHorizontalValue + (closestVal - listEnhanceItems[closestIndex].CenterOffSet);

        preCenterItem = curCenterItem;
        curCenterItem = listEnhanceItems[closestIndex];
        LerpTweenToTarget(originHorizontalValue, targetValue, true);

        // Marks the selection immediately instead of waiting for the tween to finish.
        SetSelectColor(closestIndex);
        
        skillPanel.ShowSkillDetail(closestIndex);

        // Blocks buttons and picks until TweenViewToTarget completes this snap.
        canChangeItem = false;
    }

    /// <summary>
    /// Leaves exactly one item selected: the one at the given list index.
    /// </summary>
    private void SetSelectColor(int _closestIndex)
    {
        for (int i = 0; i < listEnhanceItems.Count; i++)
        {
            if(i== _closestIndex)
            {
                listEnhanceItems[i].SetSelectState(true);
            }else
            {
                listEnhanceItems[i].SetSelectState(false);
            }
        }
    }

    /// <summary>
    /// Lets callers check whether a new move would be accepted.
    /// </summary>
    public bool GetCanChangItem
    {
        get
        {
            return canChangeItem;
        }
    }
}
