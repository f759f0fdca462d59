/*
 * Turns battle events into floating popups over the affected role. Only two event types draw
 * anything: an Hp property change and a damage hit. Each branch picks one FloatEffectType and a
 * number, and passes them to UiFloatEffect.Begin. Every other event type is ignored.
 */
namespace BattleClient
{
	using UnityEngine;

	public class BattleClientController {
		/// <summary>
		/// The event is cast with 'as' after eventType is matched, so each branch relies on
		/// eventType agreeing with the event's concrete class.
		/// </summary>
		public void onEvent(BattleEvent evt) {
			if (evt.eventType == BattleEventType.RolePropertyChanged) {
				BattleEvent_RolePropertyChanged c = evt as BattleEvent_RolePropertyChanged;
				if (c.property == BattleInterface.RoleProperty.Hp) {
					// An Hp change made by ChangeStrength ends here, so it shows no popup in
					// either direction.
					if (c.waytype == BattleInterface.ChangePropertyByWayType.ChangeStrength) {
						return;
					}

					if (c.gainlose == BattleInterface.GainLose.Gain) {
						// With a JinLiao buff, a gain shows a Cure popup with value 0 and the
						// extra true flag instead of the healed amount.
						if (c.role.HasBuffOfType(BattleInterface.BuffStatusType.JinLiao)) {
							UiFloatEffect.Begin(c.role, FloatEffectType.Cure, 0, true);
						}
						else {
							// The cast to int drops the fraction, so a delta of 12.7 shows as 12.
							UiFloatEffect.Begin(c.role, FloatEffectType.Cure, (int)c.deita);
						}
					}
					else if (c.gainlose == BattleInterface.GainLose.Lose) {
						// The Invincible check wins over the status type, so the status-specific
						// popups below show only for roles without that buff.
						bool invincible = c.role.HasBuffOfType(BattleInterface.BuffStatusType.Invincible);
						if (!invincible) {
							// The buff status that caused the loss selects the popup; any other
							// status falls through to a plain Damage popup.
							if (c.typeBuffStatus == BattleInterface.BuffStatusType.ZhongDu) {
								UiFloatEffect.Begin(c.role, FloatEffectType.ZhongDu, (int)c.deita);
							}
							else if (c.typeBuffStatus == BattleInterface.BuffStatusType.LiuXue) {
								UiFloatEffect.Begin(c.role, FloatEffectType.LiuXue, (int)c.deita);
							}
							else if (c.typeBuffStatus == BattleInterface.BuffStatusType.RanShao) {
								UiFloatEffect.Begin(c.role, FloatEffectType.RanShao, (int)c.deita);
							}
							else {
								UiFloatEffect.Begin(c.role, FloatEffectType.Damage, (int)c.deita);
							}
						}
						else {
							UiFloatEffect.Begin(c.role, FloatEffectType.Invincible, 0);
						}
					}
				}
			}
			else if (evt.eventType == BattleEventType.RoleBeDamage) {
				BattleEvent_RoleBeDamage c = evt as BattleEvent_RoleBeDamage;
				// On a first release, AddDamage is checked before SubDamage, so it wins when both
				// flags are set.
				if (c.data.isFirstRelease) {
					if (c.data.isAddDamage) {
						UiFloatEffect.Begin(c.role, FloatEffectType.AddDamage, (int)c.data.damage);
					}
					else if (c.data.isSubDamage) {
						UiFloatEffect.Begin(c.role, FloatEffectType.SubDamage, (int)c.data.damage);
					}
				}

				// This check runs whether or not a first-release popup was shown. A hit with
				// isFirstRelease and isAddDamage set therefore raises two popups for the same
				// damage value.
				if (c.data.isCritical) {
					UiFloatEffect.Begin(c.role, FloatEffectType.Critical, (int)c.data.damage);
				}
				else {
					UiFloatEffect.Begin(c.role, FloatEffectType.Damage, (int)c.data.damage);
				}
			}
		}
	}
}
