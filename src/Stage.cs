/*
 * Lays out a track as a chain of sections and records the points gameplay needs. Build wraps the
 * given track ids in a start and end section chosen by theme, places each section where the
 * previous one's preset end point lands, and along the way collects the lowest pattern height,
 * respawn and box points in stage space, and the running track length. It ends by creating a Track
 * End Point child whose local position trackEndPoint returns.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;


public class Stage : iMono 
{
	public bool usePredefinedSection = false;
	public int themeId;
	public StageSectionId[] sectionIdArray;

	private PlaygroundControl playgroundControl;

	public float deepPoint = 0;
	public float trackTotalLength = 0;

	public Transform endPoint_T;

	public Vector3 trackEndPoint
	{
		get
		{
			return endPoint_T.localPosition;
		}
	}

	public List<Vector3> respwanPoints = new List<Vector3>();
	public List<Vector3> theBoxPoints = new List<Vector3>();

	public void Build(int[] tracks, int themeId)
	{
		this.themeId = themeId;
		List<StageSectionId> sectionList = new List<StageSectionId>() ;
		// Theme 1 uses the plain start and end sections; any other theme uses the M variants.
		if(themeId==1)
			sectionList.Add(StageSectionId.StageSection_Start);
		else
			sectionList.Add(StageSectionId.StageSection_M_Start);
		// Each int in tracks is cast straight to a section id.
		tracks.ToList().ForEach((sectionId)=>{
			sectionList.Add((StageSectionId)sectionId);
		});
		if(themeId==1)
			sectionList.Add(StageSectionId.StageSection_End);
		else
			sectionList.Add(StageSectionId.StageSection_M_End);

		StageSection lastSection = null;
		Vector3 sectionPosition = Vector3.zero;
		Vector3 _tempTrackEndPointVect3 = Vector3.zero;
		sectionList.ToList().ForEach((stageSectionId)=>{

			// The first section sits at the origin; each later one starts at the previous
			// section's localX and localY plus its preset end point, keeping z. Example: a section
			// at (0, 0) with end point (40, 2) puts the next at (40, 2).
			if(lastSection!=null)
			{
				sectionPosition = new Vector3(lastSection.localX+lastSection.sectionPreset.endPoint.x, 
				                              lastSection.localY+lastSection.sectionPreset.endPoint.y,
				                              sectionPosition.z);
			}
			
			lastSection = PlaygroundLoader.LoadSection(stageSectionId, transform, sectionPosition);

			lastSection.Build();

			lastSection.loadedPattern.ToList().ForEach((pattern)=>{
				// deepPoint tracks the lowest pattern y relative to the stage and starts at 0, so
				// it never goes above 0.
				deepPoint = Mathf.Min((pattern.transform.position-transform.position).y, deepPoint);
			});

			// Section-relative points are moved into stage space by adding the section's local
			// position.
			lastSection.relativeRespawnPoints.ToList().ForEach((vector3)=>{
				respwanPoints.Add(vector3 + lastSection.transform.localPosition);
			});

			lastSection.relativeTheBoxPoints.ToList().ForEach((vector3)=>{
				theBoxPoints.Add(vector3 + lastSection.transform.localPosition);
			});

			trackTotalLength = trackTotalLength + lastSection.sectionPreset.endPoint.x;

			_tempTrackEndPointVect3 = lastSection.transform.localPosition + new Vector3(lastSection.sectionPreset.endPoint.x, lastSection.sectionPreset.endPoint.y, 0);
		});

		// The summed end point x values lose 60 in total; sections spanning 40, 300 and 40 give
		// 320.
		trackTotalLength = trackTotalLength - 40f - 20f;

		// The end marker sits 20 left of the last section's end point.
		_tempTrackEndPointVect3 = new Vector3(_tempTrackEndPointVect3.x-20f, _tempTrackEndPointVect3.y, _tempTrackEndPointVect3.z);
		
		GameObject endPointObj = new GameObject("Track End Point");
		endPointObj.transform.parent = transform;	
		endPointObj.transform.localPosition = new Vector3(_tempTrackEndPointVect3.x, _tempTrackEndPointVect3.y, _tempTrackEndPointVect3.z);
		endPointObj.transform.localEulerAngles = Vector3.zero;
		endPointObj.transform.localScale = Vector3.one;

		endPoint_T = endPointObj.transform;
	}
}
