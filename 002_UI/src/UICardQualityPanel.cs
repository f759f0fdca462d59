/*
 * Drives a card's quality-advancement screen: five material slots, a progress slider, the current
 * and next class names with press-and-hold tips, and an upgrade button. UpdateUi builds the five
 * QualityItem slots once and binds each one to a CardQualityLevelData row by a computed id (card
 * id * 1000 + quality * 10 + slot number). It derives the tier counters from the card's Quality
 * and its Step bit field, then starts lateUpdate to set the slider and the button effect after a
 * delay. A slot click passes from QualityItem.OnClickHandle into onClickHandle, which fills shared
 * UiCardData fields and opens the details panel. The upgrade button sends card/upquality at once
 * when all five bits are set; otherwise EveryStep activates each pending slot through the details
 * panel first. UiAdvancedTipsData carries the current and next class that the tips popup reads.
 */
using System;
using UnityEngine;
using UI;

using Client.Data;
using Net;
using System.Collections;
using System.Collections.Generic;
using DataMgr;

public class UICardQualityPanel : UiCommon
{
	UILabel mCurName;
	UILabel mNextName;

	GameObject mDetailBtn;
	/// <summary>
	/// Created lazily on the first UpdateUi. Entry i holds slot number i+1, and bit i+1 of the
	/// card's Step marks that slot active.
	/// </summary>
	QualityItem[] mItems;

	UISlider mProgressSlider;
	public GameObject mJinJieButton;


	/// <summary>
	/// A single effect object shared by every slot, which flies from a freshly activated slot to
	/// targetPoint.
	/// </summary>
	GameObject TeXiao5;
	GameObject targetPoint;
	public GameObject mGuideFirstQualityBtn;
	public GameObject effect;

	int TeXiao4Count = 0;
	GameObject mCurIconBtn;
	GameObject mNextIconBtn;
	GameObject UiAdvancedTips;
	GameObject UiAdvancedTips1;



	GameObject mGoAcvanced;
	/// <summary>
	/// Holds -1 at the base class (quality 1), 0 to 2 as an index into CardQualityProf, or 11 at
	/// the top tier.
	/// </summary>
	public int _curQuality;
	/// <summary>
	/// Tier number from 0 to 4, used to scale the slider so that a tier with more qualities gets
	/// smaller per-slot steps.
	/// </summary>
	int _offsetNum;

	/// <summary>
	/// Set by isCanUpgrade to the last inactive slot, then reused by EveryStep as its loop cursor.
	/// </summary>
	int unActiveIndex = -1;
	/// <summary>
	/// Cleared when the one-key run is interrupted or a slot fails to activate, which stops
	/// EveryStep from sending the upgrade request.
	/// </summary>
	bool canOneSetpUpgrade = true;

	/// <summary>
	/// Slider offset for the qualities already passed within the current tier.
	/// </summary>
	float _finishProgress;
	ClassesData _classData;

	void OnDisable()
	{
		// Stops a pending lateUpdate on this component, so it can't write to the slider after the
		// panel is hidden.
		StopAllCoroutines ();
	}

	public override void UpdateUi()
	{
		Card card = UiCardData.me.card;

		if (mItems == null)
		{
			mItems = new QualityItem[5];
			for (int i = 1; i <= 5; i++)
			{
				mItems[i-1] = new QualityItem(i, PanelTools.Find(mGoAcvanced,"JinJieCaiLiao/"+i), TeXiao5, targetPoint);
				// Zeroing the angles first makes the Rotate below absolute instead of adding to
				// the prefab's own rotation.
				mItems[i-1].TeXiao2.transform.localEulerAngles = new Vector3(0f , 0f ,0f);

				// Picks the next slot in ring order: index 3 gives 4, index 4 gives (4+1)%5 = 0,
				// which maps to 5, and index 5 gives 1.
				int parentPointIndex = (mItems[i-1].index + 1) % 5 == 0 ? 5 : (mItems[i-1].index + 1) % 5;
				Vector3 v1 = mItems[i-1].mGo.transform.parent.transform.FindChild(parentPointIndex.ToString()).localPosition;
				Vector3 v2 = v1 - mItems[i-1].mGo.transform.localPosition;

				// Vector3.Angle is unsigned (0 to 180) and measured from straight down. Negating
				// it when the slot lies right of its neighbour gives the sign the z rotation needs
				// to point TeXiao2 at that neighbour.
				float d = Vector3.Angle(new Vector3(0f , -1f , 0f) , v2);

				if(mItems[i-1].mGo.transform.localPosition.x > v1.x)
				{
					d = -d;
				}

				mItems[i-1].TeXiao2.transform.Rotate(0f , 0f ,d);
			}
		}
		// Has to run on every update, because the row ids depend on the current Quality and the
		// active state depends on Step.
		mItemShow();
		
		UiCardData.me.m_openQualityNum = 0;
		
		// Counts the set bits 1 to 5 of Step, which is the number of active slots.
		for (int i = 1; i <= 5; i++)
		{										
			if(Utils.getBitValue(i,card.card.Step))
			{
				UiCardData.me.m_openQualityNum ++;
			}
		}

		_offsetNum = 0;
		_finishProgress = 0;


		// Quality bands: 1 is tier 0, 2–3 tier 1, 4–6 tier 2, 7–10 tier 3, 11 and up tier 4.
		// _finishProgress is the position within the band divided by the band size; for example,
		// quality 9 is two steps into the four-step band 7–10, so 0.5. Quality below 1 matches no
		// band and keeps tier 0 with _curQuality 0.
		_curQuality = 0;
		if (UiCardData.me.card.card.Quality >=1 && UiCardData.me.card.card.Quality < 2) {
			_offsetNum = 0;
			_curQuality = -1;		
		} else if (UiCardData.me.card.card.Quality >=2 && UiCardData.me.card.card.Quality < 4) {
			_offsetNum = 1;
			_curQuality = 0;
			if(UiCardData.me.card.card.Quality == 3)
			{
				_finishProgress = 0.5f;
			}
		} else if (UiCardData.me.card.card.Quality >=4 && UiCardData.me.card.card.Quality < 7) {
			_offsetNum = 2;
			_curQuality = 1;
			if(UiCardData.me.card.card.Quality == 5)
			{
				_finishProgress = 0.33f;
			}
			if(UiCardData.me.card.card.Quality == 6)
			{
				_finishProgress = 0.66f;
			}
				
		} else if (UiCardData.me.card.card.Quality >=7 && UiCardData.me.card.card.Quality < 11) {
			_offsetNum = 3;
			_curQuality = 2;
			if(UiCardData.me.card.card.Quality == 8)
			{
				_finishProgress = 0.25f;
			}
			if(UiCardData.me.card.card.Quality == 9)
			{
				_finishProgress = 0.5f;
			}
			if(UiCardData.me.card.card.Quality == 10)
			{
				_finishProgress = 0.75f;
			}
				
		} else if(UiCardData.me.card.card.Quality >=11) {
			_offsetNum = 4;
			// At 11 and above _curQuality is 11, not 3: the class is read from CardQualityProf[2]
			// further down, and it is the value OnCurrentPress checks against with "< 11".
			_curQuality = 11;
			if(UiCardData.me.card.card.Quality == 12)
			{
				_finishProgress = 0.2f;
			}
			if(UiCardData.me.card.card.Quality == 13)
			{
				_finishProgress = 0.4f;
			}
			if(UiCardData.me.card.card.Quality == 14)
			{
				_finishProgress = 0.6f;
			}
			if(UiCardData.me.card.card.Quality == 15)
			{
				_finishProgress = 0.8f;
			}
		}
		
		if (_curQuality == -1)
			_classData = Table<ClassesData>.me.GetById (UiCardData.me.card.data.CardProf);
		else if (_curQuality == 11)
			_classData = Table<ClassesData>.me.GetById (card.data.CardQualityProf [2]);
		else
			_classData = Table<ClassesData>.me.GetById (card.data.CardQualityProf [_curQuality]);

		if (_classData != null) {
			mCurName.text = _classData.Name;
			UiAdvancedTipsData.me.curData = _classData;
		}

		ClassesData nextNextClassData;
		// At -1 the next class is CardQualityProf[0]. At 2 and 11 a placeholder class with Icon -1
		// is stored, and the label reads "MAX".
		if (_curQuality < 2) {
			nextNextClassData = Table<ClassesData>.me.GetById (card.data.CardQualityProf [_curQuality + 1]);	
			mNextName.text = nextNextClassData.Name;
		}
		else {
			nextNextClassData = new ClassesData ();
			nextNextClassData.Name = StringManager.me.GetById (StringIndex.Name809);
			nextNextClassData.Desc = string.Empty;
			nextNextClassData.Icon = -1;
			mNextName.text = "MAX";
		}
		UiAdvancedTipsData.me.nextData = nextNextClassData;
		// Deferred so the slider and the button effect update after any activation animation delay
		// that lateUpdate applies.
		StartCoroutine (lateUpdate (card));
	}

	/// <summary>
	/// Pressing shows the tips popup for the next class, and releasing hides it. The title prefix
	/// changes when the next class has the same Id as the current one.
	/// </summary>
	void OnNextPress(GameObject go , bool state)
	{
		string descripe = (UiAdvancedTipsData.me.curData.Id == UiAdvancedTipsData.me.nextData.Id) ? StringManager.me.GetById (StringIndex.Name466) : StringManager.me.GetById (StringIndex.Name467);

		if (state) {
			// Opening only when the popup isn't already visible keeps repeated press events from
			// switching panels again.
			if (!PanelManage.me.IsVisiblePanelById (PanelID.CardAdvancedTips)) {
				Game.Ins.SwitchPanel (SwitchPanelType.SwitchOnlyPanel, PanelID.CardAdvancedTips, null, true);
				PanelManage.me.GetPanel<AdvancedTips>(PanelID.CardAdvancedTips).SetUiAdvancedTips (string.Format ("Occupation/{0}", UiAdvancedTipsData.me.nextData.Icon.ToString ()), StringManager.me.GetById (StringIndex.Name807) + UiAdvancedTipsData.me.nextData.Desc, descripe + UiAdvancedTipsData.me.nextData.Name, TiaoJian (UiCardData.me.card.card.Quality), true);
			}
		} else {
			Game.Ins.SwitchPanel (SwitchPanelType.SwitchHidePanel, PanelID.CardAdvancedTips, null, true);
		}
	}
	/// <summary>
	/// Maps a quality to its requirement text using the same bands as UpdateUi. Quality 1 gets the
	/// first text, and anything from 11 up, or below 1, returns "MAX".
	/// </summary>
	string TiaoJian(int quality)
	{
		string tiaojian = string.Empty;
		if (quality == 1 ) {
			tiaojian = StringManager.me.GetById (StringIndex.Name470);
		} else if (quality >= 2 && quality < 4) {
			tiaojian = StringManager.me.GetById (StringIndex.Name471);
		} else if (quality >= 4 && quality < 7) {
			tiaojian = StringManager.me.GetById (StringIndex.Name472);
		} else  if (quality >= 7 && quality < 11) {
			tiaojian = StringManager.me.GetById (StringIndex.Name473);
		} else {
			tiaojian = "MAX";
		}
		return tiaojian;
	}


	void OnCurrentPress(GameObject go , bool state)
	{
		Card card = UiCardData.me.card;
		string descStr = string.Empty;
		// Starts from the base class description and appends each class reached so far,
		// CardQualityProf[0] through [_curQuality]. For example, _curQuality 1 joins the base, [0]
		// and [1] descriptions. At -1 or 11 only the base text is shown.
		descStr = Table<ClassesData>.me.GetById (UiCardData.me.card.data.CardProf).Desc;


		if (_curQuality > -1 && _curQuality < 11) {
			for (int i = 0; i <= _curQuality; i++) {
				descStr = descStr + "\n" + Table<ClassesData>.me.GetById (card.data.CardQualityProf [i]).Desc;
			}
		}

		if(state)
		{
			if (!PanelManage.me.IsVisiblePanelById (PanelID.CardAdvancedTips)) {
				Game.Ins.SwitchPanel (SwitchPanelType.SwitchOnlyPanel, PanelID.CardAdvancedTips, null, true);
				PanelManage.me.GetPanel<AdvancedTips>(PanelID.CardAdvancedTips).SetUiAdvancedTips (string.Format ("Occupation/{0}", UiAdvancedTipsData.me.curData.Icon.ToString ()), descStr, StringManager.me.GetById (StringIndex.Name466) + UiAdvancedTipsData.me.curData.Name, string.Empty, false);

			}
		}
		else
		{
			Game.Ins.SwitchPanel (SwitchPanelType.SwitchHidePanel, PanelID.CardAdvancedTips, null, true);
		}
	}

	public void OnSureUpgradeHandle(GameObject go)
	{
		// isCanClick works as a lock: it is cleared here and set again on every exit path, either
		// directly or at the end of EveryStep.
		if (!UiCardData.me.isCanClick) {
			return;
		}
		UiCardData.me.isBreakOneKeyStep = false;
		UiCardData.me.isCanClick = false;
		// Looks up the row for slot 1, so the level gate uses that slot's NeedLevel. For example,
		// card 12 at quality 3 gives 12000 + 30 + 1 = 12031. Level 2 is a floor regardless of the
		// row.
		int needId = UiCardData.me.card.card.Id * 1000 + UiCardData.me.card.card.Quality * 10 + 1;
		CardQualityLevelData qualityNeedLevel = Table<CardQualityLevelData>.me.GetById (needId);
		if (UiCardData.me.card.card.Level < qualityNeedLevel.NeedLevel || UiCardData.me.card.card.Level < 2) {
			int needLevel = 0;
			if (UiCardData.me.card.card.Level < 2) {
				needLevel = 2;
			} else {
				needLevel = qualityNeedLevel.NeedLevel;
			}
			GameData.Ins.ShowTips (needLevel + StringManager.me.GetById (StringIndex.Name469), 2);
			UiCardData.me.isCanClick = true;
			return;
		}
		unActiveIndex = -1;
		bool canUpgrade = isCanUpgrade (out unActiveIndex);

		canOneSetpUpgrade = true;
		// With all five bits set the request goes straight out. Otherwise EveryStep activates the
		// missing slots first, and the click lock stays held until it finishes.
		if (canUpgrade) {
			UiCardData.me.isCanClick = true;
			HttpMgr.me.SendMsg ("card/upquality", UpQualityYCallBack, false, UrlParam.GenParams ("id", UiCardData.me.card.card.Id));
		} else
		{
			Game.Ins.starupStartCoroutine(EveryStep());
		}
	}
	/// <summary>
	/// Walks the slots in order and skips any that are level-locked or already active. For each
	/// remaining slot it loads that slot's data into UiCardData and asks UIQualityDetails to
	/// activate it, pausing between activations. Slots skipped for level don't clear
	/// canOneSetpUpgrade, so the final request can still be sent with them inactive.
	/// </summary>
	public IEnumerator EveryStep()
	{
		bool mCoin = true;
		unActiveIndex = 0;
		while (unActiveIndex < mItems.Length) {
			// isBreakOneKeyStep is the external interrupt; the flag is consumed here, and the run
			// ends without a request and with the failure tip.
			if (UiCardData.me.isBreakOneKeyStep) {
				UiCardData.me.isBreakOneKeyStep = false;
				canOneSetpUpgrade = false;
				UiCardData.me.isCanClick = true;
				break;
			}
			int id = UiCardData.me.card.card.Id * 1000 + UiCardData.me.card.card.Quality * 10 + unActiveIndex + 1;
			CardQualityLevelData qualityData = Table<CardQualityLevelData>.me.GetById (id);
			
			if (UiCardData.me.card.card.Level < qualityData.NeedLevel || UiCardData.me.card.card.Level < 2) {
				
				unActiveIndex ++;
				continue;
			}
			if (mItems [unActiveIndex].IsActived()) {
				unActiveIndex ++;
				continue;
			}
			UpgradeDataInit (mItems [unActiveIndex].index, mItems [unActiveIndex].mQualityData, PanelTools.Find (mGoAcvanced, "JinJieCaiLiao/" + (unActiveIndex + 1)));

			UiCardData.me.mShowAddPro=PanelManage.me.GetPanel<UIQualityDetails>(PanelID.CardQualityPanel).mPropertys[UiCardData.me.m_extraKey]+"+"+UiCardData.me.m_extraVal;
			UiCardData.me.mIsShow=true;
			UiCardData.me.CurrentClickIndex=unActiveIndex+1;
			if (!PanelManage.me.GetPanel<UIQualityDetails> (PanelID.CardQualityPanel).OneStepJinJie ()) {
				canOneSetpUpgrade = false;
			} else {
				// The coin check runs after the activation call and compares the remaining coin
				// with this slot's NeedCoin. Breaking here with mCoin false ends the run with
				// neither a request nor a tip.
				if (UserData.me.player.Coin < qualityData.NeedCoin) {
					mCoin = false;
					Game.Ins.StopCoroutine(EveryStep());
					break;
				}
				// The 1.3-second pause separates consecutive slot activations.
				yield return new WaitForSeconds(1.3f);
			}
			unActiveIndex ++;
		}
		UiCardData.me.isCanClick = true;
		if (mCoin) {
			if (canOneSetpUpgrade) {
				HttpMgr.me.SendMsg ("card/upquality", UpQualityYCallBack, false, UrlParam.GenParams ("id", UiCardData.me.card.card.Id));
				UiCardData.me.isCanClick = true;
			}
			else {
				PanelManage.me.ShowCommonTips (StringManager.me.GetById (StringIndex.Name808), ErrorID.Def);

			}
		}
	}

	/// <summary>
	/// Copies one slot row into the shared UiCardData: the extra property key and value, the step
	/// index, and the required item list. Item and ItemNum are read by the same index, so ItemNum
	/// must be at least as long as Item.
	/// </summary>
	void UpgradeDataInit(int index, CardQualityLevelData data, GameObject go)
	{
		UiCardData.me.m_extraVal = data.Value;
		UiCardData.me.m_extraKey = data.Property;
		
		UiCardData.me.m_curQualityStep = index;
		
		UiCardData.me.m_items.Clear ();
		for (int i = 0; i < data.Item.Length; i++) {
			Item item = new Item();
			item.item = Table<ItemData>.me.GetById(data.Item[i]);
			item.count = data.ItemNum[i];
			UiCardData.me.m_items.Add(item);
		}
	}
	/// <summary>
	/// Returns true only when every slot is active. The out value is the highest-index inactive
	/// slot, or -1 when none is inactive.
	/// </summary>
	bool isCanUpgrade(out int UnActiveIndex)
	{
		bool canUpgrade = true;
		UnActiveIndex = -1;
		for (int i = 0; i < mItems.Length; i++) {
			if (!mItems [i].IsActived()) {
				canUpgrade = false;
				UnActiveIndex = i;
			}
		}
		return canUpgrade;
	}
	/// <summary>
	/// The response list isn't read. Success opens the success panel, refreshes the card panel and
	/// plays a sound.
	/// </summary>
	private void UpQualityYCallBack(List<MsgData> jsonList)
	{
		Game.Ins.SwitchPanel (SwitchPanelType.SwitchOnlyPanel, PanelID.QualitySuccessPanel, null, true);
		PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpdateUi(false);
		SingletonMonoBehaviour<AudioManager>.me.Play ("Audios/ui/U_0008", AudioManager.ChannelName.Sound, false, false);		
	}

	public void mItemShow()
	{
		Card card = UiCardData.me.card;
		for (int i = 0; i < 5; i++) {
			mItems[i].id = card.card.Id * 1000 + card.card.Quality * 10 + (i + 1);
			// init must come before the qualityData setter, because the setter reads the Step
			// value that init stores.
			mItems[i].init(card.card.Step,onClickHandle);
			mItems[i].qualityData = Table<CardQualityLevelData>.me.GetById(mItems[i].id);
		}
	}

	/// <summary>
	/// Resolves child objects by path and wires the handlers. It must run before UpdateUi, which
	/// uses mGoAcvanced, TeXiao5 and targetPoint.
	/// </summary>
	public override void Init()
	{
		UIEventListener.Get(PanelTools.Find(gameObject, "ShengXing/JiaButton")).onClick =ToGetHeroFrag;

		mGoAcvanced = PanelTools.Find (gameObject, "ScrollViewBody/ScrollView/Grid/UiCardAdvanced");

		mCurName = PanelTools.FindChild<UILabel> (mGoAcvanced, "DangQianZhiYe");
		mNextName = PanelTools.FindChild<UILabel> (mGoAcvanced, "JinJieZhiYe");

		mCurIconBtn = PanelTools.FindChild (mGoAcvanced, "DangQianZhiYe");
		mNextIconBtn = PanelTools.FindChild (mGoAcvanced, "JinJieZhiYe");


		mJinJieButton = PanelTools.FindChild (mGoAcvanced, "JinJieButton");

		UIEventListener.Get (mCurIconBtn).onPress = OnCurrentPress;
		UIEventListener.Get (mNextIconBtn).onPress = OnNextPress;
		UIEventListener.Get (mJinJieButton).onClick = OnSureUpgradeHandle;

		mGuideFirstQualityBtn = PanelTools.Find(mGoAcvanced, "JinJieCaiLiao/1");
		mProgressSlider = PanelTools.Find < UISlider>(mGoAcvanced, "JinDu/JinDu");

		TeXiao5 = PanelTools.Find(mGoAcvanced, "JinDu/TeXiao5");
		TeXiao5.SetActive (false);
		targetPoint = PanelTools.Find (mGoAcvanced, "JinDu/TargetPoint");
		effect.SetActive (false);
	}
	/// <summary>
	/// Opens the gain panel for the item that CardStarData lists as needed for this card id.
	/// </summary>
	private void ToGetHeroFrag(GameObject go)
	{
		if(!UiCardData.me.isCanClick) return;

		DataManager.getGainData().SetType(PanelFromType.Card, Client.Data.UiCardData.Tab.GrowUpArea, PanelID.Null);
		UI.UIHeroGain mUIHeroGain = PanelManage.me.GetPanel<UI.UIHeroGain>(PanelID.GainPanel);
		Card card = UiCardData.me.card;
		mUIHeroGain.m_GainHeroid = Table<CardStarData>.me.GetById(card.card.Id).NeedItemId;
		mUIHeroGain.m_GainTypeNum = 0;
		Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GainPanel, null, true);
	}

	public IEnumerator lateUpdate(Card card)
	{
		// Waits 1.1 seconds only when isClickQuality is set and the success panel isn't shown. A
		// zero wait still resumes on a later frame.
		if (UiCardData.me.isClickQuality) {
			if (UiCardData.me.m_isShowQualitySuccess) {
				yield return new WaitForSeconds (0);
			} else {
				yield return new WaitForSeconds (1.1f);
			}
		} else {
			yield return new WaitForSeconds (0);
		}
		// For example, quality 9 (tier 3, offset 0.5) with 2 active slots gives 2 / (5 * 4) + 0.5
		// = 0.6.
		mProgressSlider.value = (float)UiCardData.me.m_openQualityNum / (5 * (_offsetNum + 1)) + _finishProgress;
		bool TeXiao3Open = true;
		// The TeXiao3 glow on the button appears only when all five slots are active, the same
		// condition isCanUpgrade checks.
		for (int i = 0; i < mItems.Length; i++)
		{
			if(!mItems[i].IsActived())
			{
				TeXiao3Open = false;
			}
		}
		if(TeXiao3Open)
		{
			mJinJieButton.transform.FindChild("TeXiao3").gameObject.SetActive(true);
		}
		else
		{
			mJinJieButton.transform.FindChild("TeXiao3").gameObject.SetActive(false);
		}

    }
	
	/// <summary>
	/// Moves the shared effect label under slot m_curQualityStep, which is 1-based and must lie
	/// between 1 and 5, and places it 25 units below. Turning it off and on again restarts it with
	/// the text from mShowAddPro.
	/// </summary>
	public void EffectGo()
	{
		effect.SetActive (false);
		effect.transform.parent = this.mItems[UiCardData.me.m_curQualityStep - 1].mGo.transform;
		effect.transform.localPosition = new Vector3 (0, -25, 0);
		effect.transform.localRotation = Quaternion.identity;
		effect.SetActive (true);
		effect.GetComponent<UILabel> ().text = UiCardData.me.mShowAddPro;
	}

	void SetPointState(GameObject mPoint, bool state)
	{
		// Returns early only when the point is already lit and is asked to light again. Otherwise
		// it sets "liang" and "TeXiao" to the state and "Hui" to the opposite.
		if (PanelTools.Find (mPoint, "liang").activeSelf == state && state)
			return;

		PanelTools.Find(mPoint, "liang").SetActive(state);
		PanelTools.Find (mPoint, "Hui").SetActive (!state);
		PanelTools.Find (mPoint, "TeXiao").SetActive (state);
	}

	/// <summary>
	/// Handles a slot click by copying the slot row into UiCardData and opening the details panel.
	/// jiHuoBtnShow is true when the slot's TeXiao1 is off, which means the slot isn't active yet.
	/// </summary>
	void onClickHandle(int index, CardQualityLevelData data, GameObject go)
	{
		Debuger.Log(index);

		UiCardData.me.m_extraVal = data.Value;
		UiCardData.me.m_extraKey = data.Property;
		
		UiCardData.me.m_curQualityStep = index;
		UiCardData.me.CurrentClickIndex = index;
		
		UiCardData.me.m_items.Clear ();
		for (int i = 0; i < data.Item.Length; i++) {
			Item item = new Item();
			item.item = Table<ItemData>.me.GetById(data.Item[i]);
			item.count = data.ItemNum[i];
			UiCardData.me.m_items.Add(item);
		}

		if (go.transform.FindChild ("TeXiao1").gameObject.activeSelf) {
			UiCardData.me.jiHuoBtnShow = false;
		} else {
			UiCardData.me.jiHuoBtnShow = true;
		}

		// The level shown as needed is 2 below level 2, otherwise the row's NeedLevel when it
		// exceeds the card's level.
		if (UiCardData.me.card.card.Level < 2) {
			UiCardData.me.isShowNeedLevel = true;
			UiCardData.me.QuaNeedLevel = 2;
		} else if (data.NeedLevel > UiCardData.me.card.card.Level) {
			UiCardData.me.isShowNeedLevel = true;
			UiCardData.me.QuaNeedLevel = data.NeedLevel;
		} else {
			UiCardData.me.isShowNeedLevel = false;
		}

		UiCardData.me.cardQualityNeedCoin = data.NeedCoin;
		Game.Ins.SwitchPanel (SwitchPanelType.SwitchOnlyPanel, PanelID.CardQualityPanel, null, true);
	}
	/// <summary>
	/// Acts as a click on slot 1, using the first slot's row and object.
	/// </summary>
	public void GuideClick()
	{
		onClickHandle (1, mItems [0].mQualityData, mItems [0].mGo);
	}

}

/// <summary>
/// One material slot. index is the 1-based slot number and also the bit checked in the stored Step
/// value.
/// </summary>
class QualityItem
{
	public int index;
	public int id;
	public GameObject mGo;
	Action<int, CardQualityLevelData, GameObject> mAct;
	public CardQualityLevelData mQualityData;
	public UILabel qualityStepName;
	public GameObject TeXiao2;
	int mVal;
	GameObject mTeXiao5;
	GameObject mTargetObj;
	private bool isItem = true;
	public QualityItem (int id, GameObject go, GameObject texiao5, GameObject mtarget)
	{
		// index and id both start as the slot number; mItemShow later replaces id with the row id.
		index = this.id = id;
		mGo = go;
		qualityStepName = PanelTools.FindChild<UILabel> (go, "Name");
		mTeXiao5 = texiao5;
		mTargetObj = mtarget;
		mTeXiao5.SetActive(false);
		TeXiao2 = PanelTools.FindChild(mGo, "TeXiao2");
		TeXiao2.SetActive(false);
	}

	public void init(int curVal, Action<int, CardQualityLevelData, GameObject> act)
	{
		mVal = curVal;
		mAct = act;

		UIEventListener.Get(mGo).onClick = OnClickHandle;
	}

	public void OnClickHandle(GameObject go)
	{
		mAct.Invoke(index, mQualityData,mGo);
		// Also registers this handler in the gain data, so it can be called back later.
		DataMgr.DataManager.getGainData().act=OnClickHandle;
	}

	/// <summary>
	/// Reflects the Step value from the last init, not the live card, so it is stale until
	/// mItemShow runs again.
	/// </summary>
	public bool IsActived()
	{
		bool isActived = false;
		
		if (Utils.getBitValue(index, mVal))
		{
			isActived=true;
		}
		
		return isActived;
	}
	
	public CardQualityLevelData qualityData {
		get { return mQualityData; }
		set {
			mQualityData = value;
				
			// A StepName shorter than 4 characters is shown unchanged. Otherwise it is split after
			// two characters, so "ABCDE" shows as "AB", a newline, then "CDE".
			if(mQualityData.StepName.Length < 4){
				qualityStepName.text = mQualityData.StepName;
			}
			else{
				qualityStepName.text = mQualityData.StepName.Substring(0,2) + "\n"+ mQualityData.StepName.Substring(2);
			}
			
			if(Utils.getBitValue(index, mVal))
			{
                UpdateItemsUI(mGo, true);
                UpdateEffect(true);
			}
			else
			{
                UpdateItemsUI(mGo, false);
                UpdateEffect(false);
			}				
		}
	}

	/// <summary>
	/// For an inactive slot it rebuilds the shared m_items list from this row and sets isItem false
	/// at the first item the bag holds too few of. An active slot keeps the previous isItem. Sprite
	/// J003 means short of items, J002 means level-locked, and J001 means ready, with its effect
	/// turned on.
	/// </summary>
	public void UpdateItemsUI(GameObject mGo, bool isActive)
	{
		PanelTools.FindChild(mGo, "JiaHao").SetActive(!isActive);

		if (!isActive){
			UiCardData.me.m_items.Clear ();
			isItem = true;
			for (int i = 0; i < mQualityData.Item.Length; i++) {
				Item item = new Item();
				item.item = Table<ItemData>.me.GetById(mQualityData.Item[i]);
				item.count = mQualityData.ItemNum[i];
				UiCardData.me.m_items.Add(item);
			}
			for (int i = 0; i < UiCardData.me.m_items.Count; i++)
			{
				int count = 0;
				if(UserData.me.player.Bag.Item.ContainsKey(UiCardData.me.m_items[i].item.Id))
				{
					count = UserData.me.player.Bag.Item[UiCardData.me.m_items[i].item.Id];
				}
				
				if(count < UiCardData.me.m_items[i].count)
				{
					isItem = false;
					break;
				}
			}

		}

		if (isItem) {
			if (UiCardData.me.card.card.Level < mQualityData.NeedLevel || UiCardData.me.card.card.Level < 2) {
				PanelTools.FindChild<UISprite>(mGo, "JiaHao").spriteName = "J002";
				PanelTools.Find(mGo, "JiaHao/Effect_JiaHao_Button").SetActive(false);
			}
			else{
				PanelTools.FindChild<UISprite>(mGo, "JiaHao").spriteName = "J001";
				PanelTools.Find(mGo, "JiaHao/Effect_JiaHao_Button").SetActive(true);
			}
		} else {
			PanelTools.FindChild<UISprite>(mGo, "JiaHao").spriteName = "J003";
			PanelTools.Find(mGo, "JiaHao/Effect_JiaHao_Button").SetActive(false);
		}
	}

	public void UpdateEffect(bool play)
	{
		// Returning when the effect is already on keeps PlayTeXiao2 from being restarted on each
		// refresh.
		if (PanelTools.FindChild (mGo, "TeXiao1").activeSelf && play)
			return;

		PanelTools.FindChild (mGo, "TeXiao1").SetActive (play);

		if (play) {
			Game.Ins.starupStartCoroutine(PlayTeXiao2());
		} else {
			TeXiao2.SetActive (false);
		}
	}

    IEnumerator PlayTeXiao2()
    {
        yield return new WaitForSeconds(0.2f);
        TeXiao2.SetActive(true);
		// The flying TeXiao5 effect plays only for the slot that was just clicked, and clearing
		// mGoIsClick consumes that request.
		if (UiCardData.me.mGoIsClick && UiCardData.me.CurrentClickIndex == this.index) {
			PlayTeXiao5(mGo);
			UiCardData.me.mGoIsClick = false;
			UiCardData.me.isClick = true;
		}
    }

    /// <summary>
    /// Removes any existing TweenPosition components first. The start point adds the slot's local
    /// position to its parent's and subtracts the target parent's; for example, slot (10,0), slot
    /// parent (100,0) and target parent (50,0) give (60,0). When the tween finishes it removes
    /// itself and hides the effect.
    /// </summary>
    void PlayTeXiao5(GameObject fromObj)
    {
        Vector3 targetParentPos = mTargetObj.transform.parent.transform.localPosition;
        Vector3 targetPos = mTargetObj.transform.localPosition;

        Vector3 fromPos = fromObj.transform.localPosition;
        Vector3 fromParentPos = fromObj.transform.parent.transform.localPosition;

        TweenPosition[] tweenPositions = mTeXiao5.GetComponents<TweenPosition>();
        for(int i = 0; i < tweenPositions.Length; i++)
        {
            tweenPositions[i].duration = 0.15f;
            UnityEngine.Object.Destroy(tweenPositions[i]);
        }

        Vector3 from = fromPos + fromParentPos - targetParentPos;


        mTeXiao5.transform.localPosition = from;
        mTeXiao5.SetActive(true);
        TweenPosition tweenPosition = mTeXiao5.AddComponent<TweenPosition>();
        tweenPosition.enabled = false;
        tweenPosition.from = mTeXiao5.transform.localPosition;
        tweenPosition.to = targetPos;
        EventDelegate.Add(tweenPosition.onFinished, delegate() {
            UnityEngine.Object.Destroy(mTeXiao5.GetComponent<TweenPosition>());
            mTeXiao5.SetActive(false);
        });
        tweenPosition.PlayForward();
    }
}
/// <summary>
/// Holds the class pair that UpdateUi sets and the press handlers read for the tips popup.
/// </summary>
class UiAdvancedTipsData:Singleton<UiAdvancedTipsData>
{
	public ClassesData curData;
	public ClassesData nextData;
}
