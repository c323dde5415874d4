/*
 * Builds one stage section from a SectionPreset. Create makes an empty GameObject named after the
 * section id, and Build must then be called to fill it. Build loads and builds every pattern and
 * then every obstruct, each under the section transform. It then handles special points: respawn
 * points are only recorded, TheBox points are recorded and spawned, and gem makers are spawned and
 * built. All positions are local to the section.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections.Generic;

public class StageSection : iMono
{
    public SectionPreset                sectionPreset;

    public List<Vector3>                relativeRespawnPoints   = new List<Vector3>();
    public List<Vector3>                relativeTheBoxPoints    = new List<Vector3>();

    /// <summary>
    /// Build adds to this list and never clears it, so calling Build twice would list each pattern
    /// twice.
    /// </summary>
    public List<StagePattern>           loadedPattern           = new List<StagePattern>();

    public static StageSection Create(SectionPreset sectionPreset)
    {
        GameObject sectionObj           = new GameObject(sectionPreset.stageSectionId.ToString());
        StageSection section            = sectionObj.AddComponent<StageSection>();
        section.sectionPreset           = sectionPreset;

        return section;
    }

    public void Build()
    {
        // Build Pattern (Such as Ground, Bridge, etc)
        for (int i = 0; i < sectionPreset.patternDataArray.Length; i++)
        {
            // patternDataArray has no null check here, unlike the obstruct and special arrays
            // below.
            StagePattern pattern        = PlaygroundLoader.LoadPattern(sectionPreset.patternDataArray[i].patternId, this.transform, sectionPreset.patternDataArray[i].position);
            pattern.Build(this, sectionPreset.patternDataArray[i]);

			loadedPattern.Add(pattern);
        }

        // Build Obstruct (Such as Magma, Electric, etc)
        if (sectionPreset.obstructDataArray != null && sectionPreset.obstructDataArray.Length > 0)
        {
            for (int i = 0; i < sectionPreset.obstructDataArray.Length; i++)
            {
                StageObstruct obstruct  = PlaygroundLoader.LoadObstruct(sectionPreset.obstructDataArray[i].obstructId, this.transform, sectionPreset.obstructDataArray[i].position, sectionPreset.obstructDataArray[i].rotation);
                obstruct.Build(sectionPreset.obstructDataArray[i].obstructId);
            }
        }

        // Special point (GemMaker, TheBox, etc)
        if (sectionPreset.specialDataArray != null && sectionPreset.specialDataArray.Length > 0)
        {
			for (int i = 0; i < sectionPreset.specialDataArray.Length; i++)
            {
				// Special ids other than these three are skipped.
				switch (sectionPreset.specialDataArray[i].specialId)
                {
				case StageSpecialId.RESPAWN_POINT:
				{
					// Stored as a section-local offset. No object is created for a respawn point.
					relativeRespawnPoints.Add(sectionPreset.specialDataArray[i].position);
				}
				break;
				case StageSpecialId.THE_BOX:
				{
					relativeTheBoxPoints.Add(sectionPreset.specialDataArray[i].position);

					GameObject theBoxObj = ((GameObject)Instantiate(Resources.Load("StageComponents/SpecialObject/TheBox")));

					theBoxObj.transform.parent        = this.transform;
					theBoxObj.transform.localPosition = sectionPreset.specialDataArray[i].position;
					theBoxObj.transform.localScale    = Vector3.one;
				}
				break;
				case StageSpecialId.GEM:
				{
					GameObject context              = ((GameObject)Instantiate(Resources.Load("StageComponents/SpecialObject/GemMaker")));
					StageGemMaker   gemMaker        = context.GetComponent<StageGemMaker>();
					
					// The gem maker is built before it is parented and positioned. TheBox above
					// has no Build step.
					gemMaker.Build(sectionPreset.specialDataArray[i].gemMakerData, false);

					context.transform.parent        = this.transform;
					context.transform.localPosition = sectionPreset.specialDataArray[i].position;
					context.transform.localScale    = Vector3.one;
				}
				break;
                }      
	        }
        }
    }
}
