/*
 * Three small enums for platform rows, zoom levels and rank positions, each valued 0 to 2 in
 * order, so the first member of each is its default.
 */
using UnityEngine;

public enum GamePlayPlatformType
{
    TOP=0,
    MIDDLE=1,
    BOTTOM=2
}

public enum GamePlayZoomType
{
    NEAR=0,
    STANDARD=1,
    FAR=2
}

public enum GamePlayRank
{
    FIRST=0,
	MID=1,
    LAST=2
}
