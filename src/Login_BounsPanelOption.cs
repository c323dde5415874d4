/*
 * Draws one day's slot in the login-bonus panel from a Preset: reward icon, title, reward text and
 * a header colour for today. Its walkInOut flips the slot in around the x axis while fading labels
 * and sprites up to maxAlpha.
 */
using UnityEngine;

public class Login_BounsPanelOption : UIComponent
{

	public Transform mainJoint_T;

	public tk2dSprite mainIconSprite;


	public Transform nameLabelJoint_T;
	Color nameLabelColor = Common.HexToColor("#ffffff");
	private Label _nameLabel;
	private Label nameLabel
	{
		get
		{
			if (_nameLabel == null)
			{
				_nameLabel = AddLabel(nameLabelJoint_T).SetDrawOrder(30).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(nameLabelColor).SetSize(6);
			}
			return _nameLabel;
		}
	}



	public Transform priceLabelJoint_T;
	Color priceLabelColor = UIConfig.titleTextColor;
	private Label _priceLabel;
	private Label priceLabel
	{
		get
		{
			if (_priceLabel == null)
			{
				_priceLabel = AddLabel(priceLabelJoint_T).SetDrawOrder(30).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(priceLabelColor).SetSize(5f);
			}
			return _priceLabel;
		}
	}

	public tk2dBaseSprite headerSprite;
	

	/// <summary>
	/// Upper limit for the slot's fade; Setup lowers it to 0.3 for claimed days so they stay
	/// dimmed.
	/// </summary>
	float maxAlpha = 1f;



	

	public void Setup(Login_BounsPanel.Preset preset)
	{
		mainIconSprite.SetSprite(preset.rewardIconSpriteName);

		nameLabel.SetText(preset.title).Commit();
		priceLabel.SetText(preset.generalRewardName).Commit();

		maxAlpha = (preset.isClaimed) ? 0.3f : 1;

		headerSprite.color = (preset.isToday) ? Common.HexToColor("#203b66") : Common.HexToColor("#645a50");

		

		// Starts the slot rotated and transparent so the panel's reveal chain can walk it in.
		walkInOut = 0;
	}

	public override void OnWalkInOut (float offset)
	{
		base.OnWalkInOut (offset);
		walkInOut = offset;
	}

	/// <summary>
	/// Rotation eases from -85 to 0 degrees about x. Alpha is value × maxAlpha, so a claimed slot
	/// at value 1 reaches only 0.3.
	/// </summary>
	public float walkInOut{
		set{
			mainJoint_T.localEulerAngles = new Vector3(Easing.EaseOutBack(-85f, 0, value), 0f, 0f);
			nameLabel.SetColor(new Color(nameLabelColor.r, nameLabelColor.g, nameLabelColor.b,value * maxAlpha)).Commit();
			priceLabel.SetColor(new Color(priceLabelColor.r, priceLabelColor.g, priceLabelColor.b, value * maxAlpha)).Commit();

			spritesAlpha = value * maxAlpha;
		}
	}
}
