/*
 * A component that holds one PanelID value and has no behaviour of its own.
 */
using UI;
using UnityEngine;

public class ActionTrigger : MonoBehaviour
{
    public PanelID panelId;
 
}
