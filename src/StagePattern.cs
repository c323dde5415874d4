/*
 * Builds one stage pattern piece. Build links the pattern and its collider to the parent section.
 * For GROUND patterns it stretches the box collider downward. It then picks a random theme preset,
 * loads that theme's mesh from Resources and creates each of its decorations under the decoration
 * container. The two container properties are made on demand: each returns a cached transform,
 * else a child found by exact name, else a new child.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class StagePattern : iMono
{
    [HideInInspector]
    public StageSection parentSection;

    public StagePatternId           stagePatternId;
    public StagePatternType         stagePatternType        = StagePatternType.GROUND;
    public Vector2                  relativeEndPoint        = new Vector2(0, 0);
    private Transform               _cubeContainer_T;
    private Transform               _decrorationContainer_T;

    public StageColliderObject      stageColliderObject;

    public Transform cubeContainer_T
    {
        get
        {
            if (_cubeContainer_T != null)
            {
                return _cubeContainer_T;
            }
            else
            {
                // If several children share the name, the last one in GetAllChilds order is kept.
                Common.GetAllChilds(gameObject).ForEach((t) =>
                {
                    if (t.name == "Cube Container_T")
                    {
                        _cubeContainer_T    = t;
                    }
                });

                if (_cubeContainer_T == null)
                {
                    GameObject newContainerObj  = new GameObject("Cube Container_T");
                    newContainerObj.transform.parent            = this.transform;
                    // Same (0.5, -0.5, 0) offset that TutorialPlaygroundControl gives its cubes
                    // container.
                    newContainerObj.transform.localPosition     = new Vector3(0.5f, -0.5f, 0);
                    newContainerObj.transform.localScale        = Vector3.one;

                    _cubeContainer_T    = newContainerObj.transform;
                }

                return _cubeContainer_T;
            }
        }
    }

    public Transform decrorationContainer_T
    {
        get
        {
            if (_decrorationContainer_T != null)
            {
                return _decrorationContainer_T;
            }
            else
            {
                // Same find-or-create lookup as cubeContainer_T, but the new container is offset
                // on x only.
                Common.GetAllChilds(gameObject).ForEach((t) =>
                {
                    if (t.name == "Decoration Container_T")
                    {
                        _decrorationContainer_T = t;
                    }
                });

                if (_decrorationContainer_T == null)
                {
                    GameObject newContainerObj = new GameObject("Decoration Container_T");
                    newContainerObj.transform.parent = this.transform;
                    newContainerObj.transform.localPosition = new Vector3(0.5f, 0f, 0);
                    newContainerObj.transform.localScale = Vector3.one;

                    _decrorationContainer_T = newContainerObj.transform;
                }

                return _decrorationContainer_T;
            }
        }
    }

    public void Build(StageSection parentSection, SectionPreset.PatternData patternData)
    {
        this.parentSection                                  = parentSection;
        // Optional. Without a collider object, both the back-link and the collider stretch are
        // skipped.
        if (stageColliderObject != null)
        {
            stageColliderObject.parentPattern               = this;
        }

        // mountain collider
        if (stagePatternType == StagePatternType.GROUND && stageColliderObject != null)
        {
            BoxCollider boxCollider                             = stageColliderObject.GetComponent<BoxCollider>();

            if (boxCollider != null)
            {
                // A height of 100 with its center at -50 makes the box span collider-local y from
                // -100 to 0, so the ground reaches far below the surface.
                boxCollider.size                                    = new Vector3(boxCollider.size.x, 100, boxCollider.size.z);
                boxCollider.center                                  = new Vector3(boxCollider.center.x, -50f, boxCollider.center.z);
            }
        }

        PatternThemePreset          themePreset             = GetRandomPreset(patternData);

        // Setup theme mesh
        gameObject.GetComponent<MeshFilter>().sharedMesh  = Resources.Load<Mesh>("StageComponents/ThemeMesh/" + themePreset.idHash);

        // Setup decoration
        themePreset.decorationArray.ToList().ForEach((decorationData) =>
        {
            // The prefab path joins the decoration id with "_Decor".
            GameObject decorationPrefab     = ((GameObject)Instantiate(Resources.Load("StageComponents/Decoration/" + decorationData.decorationId + "_Decor")));
            StageDecoration stageDecoration = decorationPrefab.GetComponent<StageDecoration>();

            // Parenting through decrorationContainer_T creates that container on first use.
            stageDecoration.transform.parent                                = decrorationContainer_T;
            stageDecoration.transform.localScale                            = Vector3.one;

            stageDecoration.Build(decorationData);
        });
    }

    /// <summary>
    /// Returns a theme preset for the pattern. Candidates come from the theme map for the pattern
    /// id when isRandomAllStyle is set, else from the pattern's own themePresetIds. The candidate
    /// list must not be empty, since Random.Range(0, 0) returns 0 and indexing would throw.
    /// </summary>
    public static PatternThemePreset GetRandomPreset(SectionPreset.PatternData patternData)
    {
        List<string> themeIDList    = new List<string>();
		if (patternData.isRandomAllStyle)
		{
			foreach (string themeId in RSProductionData.Get().patternThemeMapDict[patternData.patternId])
			{
				themeIDList.Add(themeId);
			}
		}
		else
		{
			foreach (string themeId in patternData.themePresetIds)
			{
				themeIDList.Add(themeId);
			}
		}

		int count = 0;
		PatternThemePreset themePreset = null;
		// count starts at 0 and the loop runs while count is 15 or less, so up to 16 random picks
		// are tried. If every pick is missing from patternThemePresetDict, each miss is logged and
		// null is returned.
		while (themePreset == null && count <= 15)
		{
			count++;
			// The integer Random.Range excludes its upper bound, so any index from 0 to Count-1
			// can be picked.
			string randomThemeId = themeIDList [Random.Range (0, themeIDList.Count ())];

			//check load failed.
			if (RSProductionData.Get ().patternThemePresetDict.ContainsKey (randomThemeId))
				themePreset = RSProductionData.Get ().patternThemePresetDict [randomThemeId];
			else
				Debug.LogError ("Missing Theme Preset: " + patternData.patternId + " - " + randomThemeId);
		}

        return themePreset;
    }
}
