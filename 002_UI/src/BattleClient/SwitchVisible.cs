using UnityEngine;
using BattleInterface;
using UI;

namespace BattleClient
{
    /// <summary>
    /// A show or hide that happens once startTime has come; with a duation above 0 it is undone
    /// after that long, and then the switch is done (by default it removes itself).
    /// </summary>
    public abstract class TimedVisibleSwitch : MonoBehaviour
    {
        protected float duation;
        protected bool show;
        protected float startTime;
        protected bool switched;

        void Update()
        {
            if (!switched && Time.time >= startTime)
            {
                switched = true;
                Apply(show);
            }
            if (switched && Time.time >= startTime + duation)
            {
                if (duation > 0f)
                {
                    Apply(!show);
                }
                Done();
            }
        }

        protected abstract void Apply(bool visible);

        protected virtual void Done()
        {
            Destroy(this);
        }
    }
    /// <summary>
    /// Shows or hides a role's model (its ModelVisible mask) once delay has passed; with a
    /// duation above 0 the change is undone after that long. A death hide (bDeath) also hides the
    /// role's buff effects, and stays on the model so that Reset can run it again for a later
    /// death; any other switch removes itself when done.
    /// </summary>
    public class SwitchModelVisible : TimedVisibleSwitch
    {
        private ClientRole role;
        private float delay;
        private bool bDeath;

        public static SwitchModelVisible Begin(ClientRole role, float delay, float duation, bool show, bool bDeath)
        {
            SwitchModelVisible smv = role.model.AddComponent<SwitchModelVisible>();
            smv.role = role;
            smv.delay = delay;
            smv.duation = duation;
            smv.show = show;
            smv.bDeath = bDeath;
            smv.Reset();
            return smv;
        }

        /// <summary>
        /// Starts the countdown again from now.
        /// </summary>
        public void Reset()
        {
            startTime = Time.time + delay;
            switched = false;
            enabled = true;
        }

        protected override void Done()
        {
            if (bDeath)
            {
                enabled = false;
            }
            else
            {
                Destroy(this);
            }
        }

        protected override void Apply(bool visible)
        {
            if (visible)
            {
                role.SetMask(RoleMask.ModelVisible);
            }
            else
            {
                role.ClearMask(RoleMask.ModelVisible);
                if (bDeath)
                {
                    role.ClearMask(RoleMask.ShowBuffEffect);
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides a part of the scene (its models, the god animal's models, its effects or
    /// the fog) once delay has passed; with a duation above 0 the change is undone after that
    /// long. Removes itself when done.
    /// </summary>
    public class SwitchSceneVisible : TimedVisibleSwitch
    {
        private VisibleObjects objects;

        public static SwitchSceneVisible Begin(GameObject go, float delay, float duation, VisibleObjects objects, bool show)
        {
            SwitchSceneVisible ssv = go.AddComponent<SwitchSceneVisible>();
            ssv.duation = duation;
            ssv.objects = objects;
            ssv.show = show;
            ssv.startTime = Time.time + delay;
            return ssv;
        }

        protected override void Apply(bool visible)
        {
            BattleClientScene scene = BattleClientScene.GetInstance();
            switch (objects)
            {
                case VisibleObjects.SceneModel:
                    scene.ChangeModelsVisible(visible);
                    break;
                case VisibleObjects.SceneModel1:
                    scene.ChangeModelsVisible1(visible);
                    break;
                case VisibleObjects.SceneEffects:
                    scene.ChangeEffectsVisible(visible);
                    break;
                case VisibleObjects.SceneFog:
                    scene.ChangeFogVisible(visible);
                    break;
            }
        }
    }

    /// <summary>
    /// Shows or hides the battle panel once delay has passed (a big skill plays without the
    /// UI); with a duation above 0 the change is undone after that long. The component sits on
    /// the role's model and removes itself when done.
    /// </summary>
    public class SwitchUiVisible : TimedVisibleSwitch
    {

        public static SwitchUiVisible Begin(ClientRole role, float delay, float duation, bool show)
        {
            SwitchUiVisible suv = role.model.AddComponent<SwitchUiVisible>();
            suv.duation = duation;
            suv.show = show;
            suv.startTime = Time.time + delay;
            return suv;
        }

        protected override void Apply(bool visible)
        {
            PanelID id = Singleton<BattleClient>.me.battleType == BattleType.BattleType_KOF ? PanelID.BattleKOFPanelClient : PanelID.BattlePanelClient;
            PanelManage.me.getPanelById(id).SetVisible(visible);
        }
    }
}
