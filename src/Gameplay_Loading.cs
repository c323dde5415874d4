/*
 * Runs the loading screen. Setup sizes three dark masks to the canvas, lays out one
 * Gameplay_LoadingPlayer per match player in a centred row and adds a random loading tip. WalkIn
 * fades the full mask and the players in, then makes the top and bottom half masks opaque. WalkOut
 * hides the full mask at once and, over two chained tweens, shrinks those halves toward the edges
 * while fading them. FixedUpdate refreshes every loading player on each physics step.
 */
using Data;
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Gameplay_Loading : UIComponent
{
	public Transform mainJoint_T;
	public Transform loadingPlayersContainer;
	private Label tips_Label;
	public GameObject loadingPlayerPrefab;
	public tk2dSlicedSprite mainMask;
	public tk2dSlicedSprite topMask;
	public tk2dSlicedSprite botMask;

	private Color maskColor = Common.HexToColor("#111111ff");

	private List<Gameplay_LoadingPlayer> loadingPlayers = new List<Gameplay_LoadingPlayer>();

	private Data.Match match
	{
		get
		{
			return Data.Match.GetCurrentMatch();
		}
	}

	public void Setup()
	{
		// The masks are 2 units larger than the canvas and start fully transparent.
		mainMask.dimensions = new Vector2(canvasWidth + 2, canvasHeight + 2);
		topMask.dimensions = new Vector2(canvasWidth + 2, canvasHeight / 2);
		botMask.dimensions = new Vector2(canvasWidth + 2, canvasHeight / 2);
		mainMask.color = maskColor * new Color(1, 1, 1, 0);
		topMask.color = maskColor * new Color(1, 1, 1, 0);
		botMask.color = maskColor * new Color(1, 1, 1, 0);
		mainMask.transform.localPosition = new Vector3(canvasWidth / 2, -canvasHeight / 2);
		topMask.transform.localPosition = new Vector3(canvasWidth / 2, 1);
		botMask.transform.localPosition = new Vector3(canvasWidth / 2, -canvasHeight - 1);

		loadingPlayers = new List<Gameplay_LoadingPlayer>();

		for (int i = 0; i < match.players.Count(); i++)
		{
			var loadingPlayer = this.InstantiateAt<Gameplay_LoadingPlayer>(loadingPlayerPrefab, loadingPlayersContainer);
			loadingPlayer.Setup(match.players[i]);

			float avaterWidth = loadingPlayer.boxCollider.size.x;
			float space = 15f;
			// Each player gets a slot of avatar width plus 15 on both sides, and the row is
			// centred. With 4 players of width 100 on a 960-wide canvas, each slot is 130, the row
			// is 520, and player i sits at 220 + 130·i + 15.
			float totalWidth = (avaterWidth + space + space) * match.players.Count();
			loadingPlayer.localY = (canvasHeight - loadingPlayer.boxCollider.size.y) / -2;
			loadingPlayer.localX = ((canvasWidth - totalWidth) / 2) + ((avaterWidth + space + space) * i) + space;
			loadingPlayers.Add(loadingPlayer);
			loadingPlayer.drawOrder = 600;
		}

		tips_Label = Label.Create(mainJoint_T).SetSize(6f).SetColor(new Color(1f, 1f, 1f, 0f)).SetTextAnchor(TextAnchor.LowerCenter).SetText(GameTips.GetRandomTips(GameTipsType.GAME_LOADING)).SetDrawOrder(1001);
		tips_Label.Commit();

		tips_Label.localX = canvasWidth / 2;
		tips_Label.localY = -canvasHeight + 40;
	}

	public override void WalkIn(System.Action onComplete, float time)
	{
		Common.iTweenChange(gameObject, time, (offset) =>
		{
			mainMask.color = maskColor * new Color(1, 1, 1, offset);

			foreach (Gameplay_LoadingPlayer loadingPlayer in loadingPlayers)
			{
				loadingPlayer.walkInOut = offset;
			}
		},
		() =>
		{
			// The top and bottom halves now cover the screen, so WalkOut can clear mainMask at
			// once without showing the scene behind it.
			topMask.color = maskColor * new Color(1, 1, 1, 1);
			botMask.color = maskColor * new Color(1, 1, 1, 1);

			// Callers must pass a non-null onComplete.
			onComplete();
		});
	}

	public override void WalkOut(System.Action onComplete, float time)
	{
		mainMask.color = maskColor * new Color(1, 1, 1, 0);

		// The durations are fixed at 0.6 s and then 1 s; the time argument is not read.
		Common.iTweenChange(gameObject, 0.6f, (offset1) =>
		{
			offset1 = Easing.EaseOutCubic(0, 1, offset1);

			foreach (Gameplay_LoadingPlayer loadingPlayer in loadingPlayers)
			{
				loadingPlayer.walkInOut = 1 - offset1;
			}

			// The first phase shrinks each half from canvasHeight/2 to canvasHeight/4 while the
			// players fade out; the second phase shrinks them to 2 units and fades them away.
			topMask.dimensions = new Vector2(canvasWidth + 2, Mathf.Lerp(canvasHeight / 2, (canvasHeight / 4), offset1));
			botMask.dimensions = new Vector2(canvasWidth + 2, Mathf.Lerp(canvasHeight / 2, (canvasHeight / 4), offset1));
		},
		() =>
		{
			Common.iTweenChange(gameObject, 1f, (offset2) =>
			{
				offset2 = Easing.EaseOutCubic(0, 1, offset2);

				topMask.dimensions = new Vector2(canvasWidth + 2, Mathf.Lerp((canvasHeight / 4), (2), offset2));
				botMask.dimensions = new Vector2(canvasWidth + 2, Mathf.Lerp((canvasHeight / 4), (2), offset2));

				topMask.color = maskColor * new Color(1, 1, 1, 1 - offset2);
				botMask.color = maskColor * new Color(1, 1, 1, 1 - offset2);
			},
			() =>
			{
				onComplete();
			});
		});
	}

	public void FixedUpdate()
	{
		loadingPlayers.ForEach((loadingPlayer) =>
		{
			loadingPlayer.Refresh();
		});
	}
}
