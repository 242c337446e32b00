/*
 * Reuses MonoBehaviour instances per prefab. GetObject returns the first pooled object whose
 * FreeToUse is true and whose Prefab matches; otherwise it instantiates a new one, optionally as
 * an NGUI child of parent, and adds it to the pool. Use is then called on the result either way.
 * The constructor capacity only sizes the list, so the pool grows past it, and Clear drops
 * references without destroying any GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pool<TPullableObject> where TPullableObject : MonoBehaviour, IPoolable
{
    private readonly List<TPullableObject> objects;

    public Pool(int capacity)
		{
			this.objects = new List<TPullableObject>(capacity);
		}

		public void Clear()
		{
			this.objects.Clear();
		}

		public TPullableObject GetObject(GameObject prefab, GameObject parent = null)
		{
			bool isObjectFound = false;
			TPullableObject pullableObject = null;

			foreach (TPullableObject obj in this.objects)
			{
				if (obj.FreeToUse && obj.Prefab == prefab)
				{
					isObjectFound = true;
					pullableObject = obj;
					break;
				}
			}

			if (!isObjectFound)
			{
				pullableObject = this.Create(prefab, parent);
				this.objects.Add(pullableObject);
			}

			pullableObject.Use();

			return pullableObject;
		}

		private TPullableObject Create(GameObject prefab, GameObject parent = null)
		{
			GameObject go;

			if (parent == null)
			{
				go = Object.Instantiate(prefab);
			}
			else
			{
				go = NGUITools.AddChild(parent, prefab);
			}

			var pullableObject = go.GetComponent<TPullableObject>();
			pullableObject.Prefab = prefab;

			return pullableObject;
		}
}
