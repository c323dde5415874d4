/*
 * Creates stage pieces and parents them under a given transform at a given local position with
 * unit scale. LoadStage makes a bare object with a new Stage component, and LoadSection builds a
 * section from the preset looked up by id. The pattern and obstruct loaders instantiate the prefab
 * at Resources path StageComponents/ plus a folder and the id's name, then return its component of
 * the requested type.
 */
using UnityEngine;

public class PlaygroundLoader : iMono
{
	public static Stage LoadStage(Transform parent, Vector3 position)
	{
		GameObject temp = new GameObject("Stage");
		
		Stage stage = temp.AddComponent<Stage>();	
		stage.transform.parent = parent;
		stage.transform.localPosition = position;
		stage.transform.localScale = Vector3.one;
		
		return stage;
	}

	public static StageSection LoadSection(StageSectionId id, Transform parent, Vector3 position)
	{
		// Placement and scale are applied after StageSection.Create returns the section.
		StageSection section = StageSection.Create(RSProductionData.Get().sectionPresetDict[id]);
		
		section.transform.parent = parent;
		section.transform.localPosition = position;
		section.transform.localScale = Vector3.one;

		return section;
	}
	
	public static StagePattern LoadPattern(StagePatternId id, Transform parent, Vector3 position)
	{
		return Load<StagePattern>("Pattern/"+id.ToString(), parent, position);
	}
	
	public static StageObstruct LoadObstruct(StageObstructId id, Transform parent, Vector3 position)
	{
		return Load<StageObstruct>("Obstruct/"+id.ToString(), parent, position);
	}

	public static StageObstruct LoadObstruct(StageObstructId id, Transform parent, Vector3 position, Vector3 rotation)
	{
		return Load<StageObstruct>("Obstruct/"+id.ToString(), parent, position, rotation);
	}
	
	private static T Load<T>(string prefabName, Transform parent, Vector3 position) where T : MonoBehaviour
	{
		// The name prefix marks loaded objects in the hierarchy; the result is null when the
		// prefab has no component of type T.
		GameObject temp =  Instantiate(Resources.Load("StageComponents/"+prefabName)) as GameObject;
		temp.name = "[Playground Loader]"+temp.name;
		temp.transform.parent = parent;
		temp.transform.localPosition = position;
		temp.transform.localScale = Vector3.one;
		return temp.GetComponent<T>();
	}

	private static T Load<T>(string prefabName, Transform parent, Vector3 position, Vector3 rotation) where T : MonoBehaviour
	{
		GameObject temp =  Instantiate(Resources.Load("StageComponents/"+prefabName)) as GameObject;
		temp.name = "[Playground Loader]"+temp.name;
		temp.transform.parent = parent;
		temp.transform.localPosition = position;
		// Rotation is applied as local Euler angles in degrees.
		temp.transform.localEulerAngles = rotation;
		temp.transform.localScale = Vector3.one;
		return temp.GetComponent<T>();
	}

}
