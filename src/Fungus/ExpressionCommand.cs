/*
 * Shows an expression balloon at a scene object named after a character, or at a camera-relative
 * position, and animates it in and out with DOTween. It can also hold the flowchart until the fade
 * ends. OnEnter instantiates the balloon prefab from Resources when no ExpressionBalloonBox
 * instance exists, then positions it, sets the expression and snaps its alpha back to full.
 * Exclamation balloons shake while scaling up from a fifth of full size, and all other balloons
 * stretch vertically from zero. GetButtonColor tints the command by character, and ConvertFrom
 * fills fields from spreadsheet arguments 0, 11 and 12.
 */
using DG.Tweening;
using UnityEngine;

// ReSharper disable InconsistentNaming
namespace Fungus
{
	[CommandInfo("Space Narrative",
	             "Expression",
	             "Balloon Expression")]
	public class ExpressionCommand : Command, SpreadsheetFungusCommandConverter
	{
		 [SerializeField] private SpaceSay.CharSay spaceCharacter = default;
		 [SerializeField] private ExpressionBalloonBox.Expression expressionBalloon = default;
		 [SerializeField] private Vector2 customPosition = default;
		 [SerializeField] private bool camPosition = default;
		 [SerializeField] private bool waitForCompletion = true;
		/// <summary>
		/// Kept between executions, so once an object has been found the balloon follows it even if
		/// camPosition is later turned on.
		/// </summary>
		private Transform charPos;

		/// <summary>
		/// Color32 values use 0-255 channels, so 170 alpha is about two-thirds opaque; the float
		/// colors use 0-1 channels with half alpha.
		/// </summary>
		private Color COLOR_ATMA = new Color32(87, 93, 229, 170);
		private Color COLOR_RAYA = new Color(0.1137255f, 0.5921569f, 0.6784314f, 0.5f);
		private Color COLOR_NIRMALA = new Color(0.8980392f, 0.7098039f, 0.1333333f, 0.5f);
		private Color COLOR_ERIK = new Color(0.5568628f, 0.5294118f, 0.2f, 0.5f);
		private Color COLOR_LULU = new Color(0.7647059f, 0.4196079f, 0.6117647f, 0.5f);
		private Color COLOR_MARIN = new Color(0.9450981f, 0.372549f, 0.372549f, 0.5f);
		private Color COLOR_TEACHER = new Color32(66, 169, 82, 170);
		private Color COLOR_NPC = new Color32(200, 200, 200, 170);

		private const string expressionPath = "ExpressionBalloon";

		public override void OnEnter()
		{
			DG.Tweening.Tweener expressionOut;
			if (ExpressionBalloonBox.instance == null) Instantiate(Resources.Load(expressionPath));
			if (!camPosition)
			{
				print("Finding object entitled " + spaceCharacter);
				// The scene object's name must match the enum value's text exactly; a value Raya
				// looks up an object named Raya.
				charPos = GameObject.Find(spaceCharacter.ToString()).transform;
				print("character found on " + charPos);
			}

			if (charPos) ExpressionBalloonBox.instance.Position(charPos.position, customPosition);
			else ExpressionBalloonBox.instance.CamPosition(customPosition);
			ExpressionBalloonBox.instance.Express(expressionBalloon);
			
			// A zero-duration fade sets alpha to 1 at once, undoing the fade-out left by an
			// earlier showing.
			ExpressionBalloonBox.instance.sr.DOFade(1, 0f);
			if (expressionBalloon == ExpressionBalloonBox.Expression.Exclamation || expressionBalloon == ExpressionBalloonBox.Expression.Exclamation2)
			{
				ExpressionBalloonBox.instance.transform.localScale = new Vector3(.2f, .2f);
				DG.Tweening.Tweener expressionIn = ExpressionBalloonBox.instance.transform.DOShakePosition(.7f, .08f, 18, 90f, false, true).SetEase(Ease.Linear);
				ExpressionBalloonBox.instance.transform.DOScale(1, .15f).SetEase(Ease.OutQuad);
				// Created paused so it starts only once the shake completes, and its 0.8 s delay
				// counts from that point.
				expressionOut = ExpressionBalloonBox.instance.sr.DOFade(0, .25f).SetEase(Ease.OutCubic).SetDelay(.8f).Pause();
				if (waitForCompletion)
				{
					expressionIn.OnComplete(() =>
					{
						// Continue fires about 0.7 + 0.8 + 0.25 = 1.75 s after the shake starts.
						expressionOut.Play().OnComplete(() => Continue());
					});
				}
				else
				{
					expressionIn.OnComplete(() =>
					{
						expressionOut.Play();
					});
					// Continue runs at once while the tweens keep playing on the shared balloon.
					Continue();
				}
				
			}
			else
			{
				// The balloon grows from zero height to 1 over 0.2 s with an OutBack overshoot,
				// then waits 1 s and fades for 0.25 s, so a waiting command continues about 1.45 s
				// after it starts.
				ExpressionBalloonBox.instance.transform.localScale = new Vector3(1, 0, 0);
				if (waitForCompletion)
				{
					ExpressionBalloonBox.instance.transform.DOScaleY(1, .2f).SetEase(Ease.OutBack).OnComplete(() =>
					{
						ExpressionBalloonBox.instance.sr.DOFade(0, .25f).SetEase(Ease.OutCubic).SetDelay(1).OnComplete(() => Continue());
					});
				}
				else
				{
					ExpressionBalloonBox.instance.transform.DOScaleY(1, .2f).SetEase(Ease.OutBack).OnComplete(() =>
					{
						ExpressionBalloonBox.instance.sr.DOFade(0, .25f).SetEase(Ease.OutCubic).SetDelay(1);
					});
					Continue();
				}

			}

		}
		
		public override string GetSummary()
		{
			return spaceCharacter + " showing " + expressionBalloon;
		}
		public override Color GetButtonColor()
		{
			// Any character without its own case falls through to the grey NPC color.
			switch (spaceCharacter)
			{
				case SpaceSay.CharSay.Atma:
					return COLOR_ATMA;
				case SpaceSay.CharSay.Raya:
					return COLOR_RAYA;
				case SpaceSay.CharSay.Nirmala:
					return COLOR_NIRMALA;
				case SpaceSay.CharSay.Erik:
					return COLOR_ERIK;
				case SpaceSay.CharSay.Lulu:
					return COLOR_LULU;
				case SpaceSay.CharSay.Marin:
					return COLOR_MARIN;
				default:
					return COLOR_NPC;
			}
		}

		public void ConvertFrom(SpreadSheetFungusCommand command)
		{
			// Atma and Empty are passed as the fallback values; customPosition and
			// waitForCompletion are not set here and keep their serialized values.
			spaceCharacter = SpreadSheetFungusCommandConverterUtility.ParseEnum(command.GetArg(0), SpaceSay.CharSay.Atma);
			expressionBalloon = SpreadSheetFungusCommandConverterUtility.ParseEnum(command.GetArg(11), ExpressionBalloonBox.Expression.Empty);
			camPosition = command.GetArgAsBool(12);
		}
	}
}
