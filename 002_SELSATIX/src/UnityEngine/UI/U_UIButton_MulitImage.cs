/*
 * Button whose state transitions also drive extra images. It maps each selection state to a
 * colour, sprite and animation trigger from the button's settings, then applies only the one that
 * matches the transition mode. In colour-tint mode, the target graphic and every non-null image in
 * m_EffectPics fade together.
 */
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Button_MulitPic", 30)]
	public class U_UIButton_MulitImage : Button,ISubmitHandler,IPointerClickHandler
	{
		public Image[] m_EffectPics;
		public int abc;

		protected override void DoStateTransition(Button.SelectionState state, bool instant)
		{
			Color color;
			Sprite newSprite;
			string triggername;
			switch (state)
			{
			case Button.SelectionState.Normal:
				color = this.colors.normalColor;
				// A null sprite clears overrideSprite, so the image falls back to its own sprite.
				newSprite = null;
				triggername = this.animationTriggers.normalTrigger;
				break;
			case Button.SelectionState.Highlighted:
				color = this.colors.highlightedColor;
				newSprite = base.spriteState.highlightedSprite;
				triggername = this.animationTriggers.highlightedTrigger;
				break;
			case Button.SelectionState.Pressed:
				color = this.colors.pressedColor;
				newSprite = base.spriteState.pressedSprite;
				triggername = this.animationTriggers.pressedTrigger;
				break;
			case Button.SelectionState.Disabled:
				color = this.colors.disabledColor;
				newSprite = base.spriteState.disabledSprite;
				triggername = this.animationTriggers.disabledTrigger;
				break;
			// Any other state gets black, no sprite and an empty trigger, which TriggerAnimation
			// ignores.
			default:
				color = Color.black;
				newSprite = null;
				triggername = string.Empty;
				break;
			}
			// Objects that are inactive in the hierarchy skip the transition entirely.
			if (base.gameObject.activeInHierarchy)
			{
				switch (this.transition)
				{
				case Button.Transition.ColorTint:
					// The state colour is scaled by colorMultiplier, so a multiplier of 2 doubles
					// each channel before the fade.
					this.StartColorTween(color * this.colors.colorMultiplier, instant);
					break;
				case Button.Transition.SpriteSwap:
					this.DoSpriteSwap(newSprite);
					break;
				case Button.Transition.Animation:
					this.TriggerAnimation(triggername);
					break;
				}
			}
		}
		
		private void StartColorTween(Color targetColor, bool instant)
		{
			if (this.targetGraphic != null)
			{
				// Instant transitions fade over 0 seconds; both fades ignore time scale and
				// include alpha.
				this.targetGraphic.CrossFadeColor(targetColor, (!instant) ? this.colors.fadeDuration : 0f, true, true);
			}
			if(m_EffectPics != null && m_EffectPics.Length > 0)
			{
				foreach(Image CurImg in m_EffectPics)
				{
					if(CurImg != null)
					{
						CurImg.CrossFadeColor(targetColor,(!instant) ? this.colors.fadeDuration : 0f,true,true);
					}
				}
			}
		}
		
		private void DoSpriteSwap(Sprite newSprite)
		{
			if (this.image == null)
			{
				return;
			}
			this.image.overrideSprite = newSprite;
		}


	

	

		private void TriggerAnimation(string triggername)
		{
			if (this.animator == null || !this.animator.enabled || this.animator.runtimeAnimatorController == null || string.IsNullOrEmpty(triggername))
			{
				return;
			}
			// All four triggers are reset first, so a trigger set by an earlier state cannot fire
			// after the new one.
			this.animator.ResetTrigger(this.animationTriggers.normalTrigger);
			this.animator.ResetTrigger(this.animationTriggers.pressedTrigger);
			this.animator.ResetTrigger(this.animationTriggers.highlightedTrigger);
			this.animator.ResetTrigger(this.animationTriggers.disabledTrigger);
			this.animator.SetTrigger(triggername);
		}
	}
}
