using UnityEngine;
using System.Collections;
using System.Text;

public class CombineChildMeshes : MonoBehaviour
{
	public bool generateTriangleStrips = true;

	public bool combineOnStart = true;

	public LayerMask layerMask = -1;//Set it to Everything by default

	private void Start()
	{
		if (combineOnStart)
		{
			Combine();
		}
	}

	public void Combine()
	{
		// This includes a MeshFilter on this object itself. Its transform then becomes identity,
		// and its renderer is disabled and then reused below.
		Component[] filters = GetComponentsInChildren(typeof(MeshFilter));

		// Child meshes are brought into this object's local space, so the combined mesh sits where
		// the children were.
		Matrix4x4 hostMatrix = transform.worldToLocalMatrix;

		//Uniqueness is determined by sharedMaterial.name;
		Hashtable materialToMeshCombineInstances = new Hashtable();
		Hashtable materialToMaterials = new Hashtable();
		Hashtable materialToLayers = new Hashtable();

		for (int c = 0; c < filters.Length; c++)
		{
			MeshFilter filterC = (MeshFilter)filters[c];
			Renderer r = filters[c].renderer;

			//Make sure we're on an allowed layer
			if (r != null && ((1 << r.gameObject.layer) & layerMask.value) > 0)
			{
				MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance();
				instance.mesh = filterC.sharedMesh;

				//Make sure we have a mesh and its enabled
				if (r.enabled && instance.mesh != null)
				{
					instance.transform = hostMatrix * filterC.transform.localToWorldMatrix;
					//We're storing meshes via their material
					Material[] sharedMaterials = r.sharedMaterials;
					StringBuilder materialBuilder = new StringBuilder();
					// Grouping is by material names in renderer order. Renderers that differ only
					// in material order, or share names on different materials, are grouped by the
					// name string alone.
					for (int s = 0; s < sharedMaterials.Length; s++)
					{
						materialBuilder.Append(sharedMaterials[s].name);
						materialBuilder.Append("|");
					}
					string materialString = materialBuilder.ToString();

					ArrayList combineInstanceArray = (ArrayList)materialToMeshCombineInstances[materialString];

					//matching mesh stored, add this
					if (combineInstanceArray != null)
					{
						combineInstanceArray.Add(instance);
					}
					else
					{
						//First time we've found this material c instance
						combineInstanceArray = new ArrayList();
						combineInstanceArray.Add(instance);

						//Store the combined instance by material
						materialToMeshCombineInstances.Add(materialString, combineInstanceArray);

						//Store the materials we're using
						materialToMaterials.Add(materialString, sharedMaterials);

						//Store the layer
						materialToLayers.Add(materialString, r.gameObject.layer);
					}
					//Deactivate this mesh
					r.enabled = false;
				}
			}
		}

		//go through the list of meshes organized by material making a mesh for each
		foreach (DictionaryEntry b in materialToMeshCombineInstances)
		{
			ArrayList combineInstances = (ArrayList)b.Value;

			MeshCombineUtility.MeshInstance[] cMesh = (MeshCombineUtility.MeshInstance[])combineInstances.ToArray(typeof(MeshCombineUtility.MeshInstance));
			//For one set of meshes we just dump them directly into the container
			if (materialToMeshCombineInstances.Count == 1)
			{
				// With one group, the combined mesh goes on this object, adding a filter and
				// renderer if needed.
				if (GetComponent(typeof(MeshFilter)) == null)
				{
					gameObject.AddComponent(typeof(MeshFilter));
				}
				if (!GetComponent("MeshRenderer"))
				{
					gameObject.AddComponent("MeshRenderer");
				}

				MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(cMesh, generateTriangleStrips);
				renderer.materials = (Material[])materialToMaterials[b.Key];
				renderer.enabled = true;
			}
			else
			{
				//Else we create a child object for this combined set (default unity shader only supports one material);
				GameObject go = new GameObject("Combined mesh");
				// Combined children are created after the filters were gathered, so this call
				// never merges them.
				go.layer = (int)materialToLayers[b.Key];

				//Add the new objects to the parent
				go.transform.parent = transform;
				//Match the position/rotation to the parent object
				go.transform.localScale = Vector3.one;
				// An identity local transform keeps the child's space equal to this object's,
				// which the vertex transforms above assume.
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;

				go.AddComponent(typeof(MeshFilter));

				go.AddComponent("MeshRenderer");
				go.renderer.materials = (Material[])materialToMaterials[b.Key];
				MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(cMesh, generateTriangleStrips);
			}
		}
	}
}
