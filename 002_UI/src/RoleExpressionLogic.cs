/*
 * Drives per-role visual cues in battle: a lift tween on the role's model, energy rings under the
 * model that follow the role's Mp, and the scene-wide boss effect that follows the boss's
 * ModelVisible mask. The constructor only stores the role and its model. InitPlayLift must run
 * before PlayLiftExpression does anything, and InitCycleMpEffect must run before Mp events can
 * change the rings. onEvent is the entry point for battle events.
 */
using UnityEngine;
using BattleClient;

public class RoleExpressionLogic
{
    private GameObject objModel;
    private GameObject objCycleMp;
    private GameObject objCycleYellow;
    private GameObject objCycleRed;

    private ClientRole targetRole;
    /// <summary>
    /// 角色抬起表情
    /// </summary>
    public TweenPosition twLiftExpression;

    /// <summary>
    /// Lift height, stored by InitPlayLift so that each later play can rebuild its target.
    /// </summary>
    private float highValue;

    public RoleExpressionLogic(ClientRole role)
    {
        this.targetRole = role;
        this.objModel = role.model;
    }
    /// <summary> 播放头顶抬起表情 </summary>
    public void PlayLiftExpression()
    {
        if (twLiftExpression != null)
        {
            // from and to are rebuilt from the model's current world position, so the lift is
            // relative to where the model stands now, not where it stood at init.
            twLiftExpression.from = objModel.transform.position;
            twLiftExpression.to = objModel.transform.position + new Vector3(0, highValue, 0);
            twLiftExpression.ResetToBeginning();//强制刷新一下
            twLiftExpression.PlayForward();
        }
    }
    /// <summary> 初始化播放抬起表情 </summary>
    public void InitPlayLift(float highValue,float duration)
    {
        twLiftExpression = objModel.AddComponent<TweenPosition>();
        // The curve rises from 0 to 1 at the midpoint and falls back to 0, so one play lifts the
        // model by highValue and returns it to the start within duration.
        twLiftExpression.animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1),new Keyframe(1,0));
        twLiftExpression.from = objModel.transform.position;
        twLiftExpression.to = objModel.transform.position + new Vector3(0, highValue, 0);
        twLiftExpression.duration = duration;
        twLiftExpression.style = UITweener.Style.Once;
        twLiftExpression.worldSpace = true;
        twLiftExpression.ResetToBeginning();//强制刷新一下
        // Left disabled so the tween stays idle until PlayLiftExpression calls PlayForward.
        twLiftExpression.enabled = false; //关闭组件

        this.highValue = highValue;
    }
    /// <summary> 初始化能量特效 </summary>
    public void InitCycleMpEffect()
    {
        Skill skill = targetRole.GetSkillFromIndex((int)SkillFrom.AngerActivate);
        // Only roles holding a skill at the AngerActivate index get rings; for the rest,
        // objCycleMp stays null and ChangeBottomCycleMpEffect returns at once.
        if (skill != null)
        {
            objCycleMp = new GameObject();
            objCycleMp.name = "CycleParent";
            objCycleMp.transform.parent = objModel.transform;
            objCycleMp.transform.ResetLocal();
            objCycleRed = (GameObject)Object.Instantiate(Resources.Load("Effects/s_buff/Buff_NengLiangQuan_Red"));
            objCycleYellow = (GameObject)Object.Instantiate(Resources.Load("Effects/s_buff/Buff_NengLiangQuan_Orange"));
            objCycleRed.transform.parent = objCycleMp.transform;
            objCycleYellow.transform.parent = objCycleMp.transform;
            objCycleRed.transform.ResetLocal();
            objCycleYellow.transform.ResetLocal();
            //根据能量值显示底部黄色，红色光圈
            ChangeBottomCycleMpEffect();
        }
    }

    public void onEvent(BattleEvent evt)
    {
        if (evt.eventType == BattleEventType.RolePropertyChanged)
        {
            BattleEvent_RolePropertyChanged evt_role = (BattleEvent_RolePropertyChanged)evt;
            if (evt_role.property == BattleInterface.RoleProperty.Mp)
            {
                //根据能量值显示底部黄色，红色光圈
                ChangeBottomCycleMpEffect();
            }
        }

        if (evt.eventType == BattleEventType.RoleDeath && objCycleMp != null)
        {
            //隐藏下面的能量光圈
            objCycleMp.SetActive(false);
        }

        if (evt.eventType == BattleEventType.RoleMaskChanged)
        {
            BattleEvent_RoleMaskChanged evt_role = (BattleEvent_RoleMaskChanged)evt;
            if (evt_role.mask == RoleMask.ModelVisible)
            {
                this.UpdateBossEffect(targetRole);
            }
        }
        else if (evt.eventType == BattleEventType.StepOver)
        {   	//回合结束
            this.UpdateBossEffect(targetRole);
        }
    }

    public void UpdateBossEffect(ClientRole role)
    {
        if (role.data.IsBoss)
        {   //BOSS隐身了，就把全屏效果去掉，否则保留
            // Only bosses affect the scene effect at their station, which is shown exactly while
            // the ModelVisible mask is set, so a hidden boss also hides it.
            bool visible = role.TestMask(RoleMask.ModelVisible);
            BattleClientScene.GetInstance().SetMonsterEffectVisable(role.statioin, visible);
        }
    }


    /// <summary> 根据能量值显示底部黄色，红色光圈 </summary>
    public void ChangeBottomCycleMpEffect()
    {
        if (objCycleMp == null)
            return;

        // Below 600 the whole ring parent is hidden, from 600 to 799 only the yellow ring shows,
        // and from 800 up only the red one; for example, Mp 750 shows yellow with red off.
        if (targetRole.data.Mp < 600)
        {
            objCycleMp.SetActive(false);
        }
        else if (targetRole.data.Mp < 800)
        {
            SetBottomCycleState(true, false);
        }
        else //>=800
        {
            SetBottomCycleState(false, true);
        }
    }

    private void SetBottomCycleState(bool yellow, bool red)
    {
        objCycleMp.SetActive(true);
        objCycleRed.SetActive(red);
        objCycleYellow.SetActive(yellow);
    }
}
