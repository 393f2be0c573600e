/*
 * Keeps detached UI objects for reuse: text labels, image labels and prefab instances are each
 * queued under one inactive "Pool" layer and handed back first in, first out by the Get methods. A
 * Get returns null when nothing matching is queued, so callers must then create a new object
 * themselves.
 */
using System.Collections.Generic;

namespace Makinom
{
	using UnityEngine;
	using UnityEngine.UI;
	using Makinom.Behaviours;
	
	// class to prevent creation of multiple ui elements every recalculation, i.e. reusing created ui objects
	public class NewUIPool
	{
		/// <summary>
		/// Deactivated in the constructor, so every object parented under it is inactive in the
		/// hierarchy while it waits in the pool.
		/// </summary>
		private Transform poolObject;
		private Queue<RectTransform> textLabelPool = new Queue<RectTransform>();
		private Queue<RectTransform> imageLabelPool = new Queue<RectTransform>();
		/// <summary>
		/// Queues are keyed by the prefab each instance reports through Prefab, so GetPrefab only
		/// hands back instances of the prefab that was asked for.
		/// </summary>
		private Dictionary<GameObject, Queue<UIPoolComponent>> prefabPool = new Dictionary<GameObject, Queue<UIPoolComponent>>();
		
		public NewUIPool(GameObject parent)
		{
			poolObject = UIHelper.CreateLayer("Pool", parent).transform;
			poolObject.gameObject.SetActive(false);
		}
		
		public GameObject GameObject{get{return poolObject.gameObject;}}
		
		public void Add(List<RectTransform> texts, List<RectTransform> images, List<UIPoolComponent> prefabs)
		{
			if(texts != null)
			{
				for(int i = 0; i < texts.Count; ++i)
				{
					if(texts[i] != null)
					{
						// Passing false keeps the label's local position, rotation and scale
						// instead of recomputing them to hold its world placement under the pool.
						texts[i].SetParent(poolObject,false);
						UIHelper.Uncull(texts[i].gameObject);
						textLabelPool.Enqueue(texts[i]);
					}
				}
			}
			if(images != null)
			{
				for(int i = 0; i < images.Count; ++i)
				{
					if(images[i] != null)
					{
						images[i].SetParent(poolObject,false);
						UIHelper.Uncull(images[i].gameObject);
						imageLabelPool.Enqueue(images[i]);
					}
				}
			}
			if(prefabs != null)
			{
				for(int i = 0; i < prefabs.Count; ++i)
				{
					if(prefabs[i] != null)
					{
						Queue<UIPoolComponent> prefabQueue;
						// The first pooled instance of a prefab creates and registers that
						// prefab's queue; later instances reuse it.
						if(!prefabPool.TryGetValue(prefabs[i].Prefab, out prefabQueue))
						{
							prefabQueue = new Queue<UIPoolComponent>();
							prefabPool.Add(prefabs[i].Prefab,prefabQueue);
						}
						prefabs[i].transform.SetParent(poolObject,false);
						UIHelper.Uncull(prefabs[i].gameObject);
						// clear button in there, as we don't even KNOW whether it is from this huds or if it's clicked or visible AT ALL
						UIChoiceButtonComponent btn = prefabs[i].GetComponent<UIChoiceButtonComponent>();
						if(btn != null)
							btn.Clear();
						prefabQueue.Enqueue(prefabs[i]);
					}
				}
			}
		}
		
		public void AddTextLabel(RectTransform label)
		{
			if(label != null)
			{
				label.SetParent(poolObject,false);
				UIHelper.Uncull(label.gameObject);
				textLabelPool.Enqueue(label);
			}
		}
		public void AddImageLabel(RectTransform label)
		{
			if(label != null)
			{
				label.SetParent(poolObject,false);
				UIHelper.Uncull(label.gameObject);
				imageLabelPool.Enqueue(label);
			}
		}
		
		public RectTransform GetTextLabel()
		{
			RectTransform ret = null;
			if(textLabelPool.Count > 0)
			    ret = textLabelPool.Dequeue();
			
			return ret;
		}
		
		public RectTransform GetImageLabel()
		{
			RectTransform ret = null;
			if(imageLabelPool.Count > 0)
			    ret = imageLabelPool.Dequeue();
			
			return ret;
		}
		
		/// <summary>
		/// Returns null both for a prefab that was never pooled and for one whose queue is empty.
		/// </summary>
		public UIPoolComponent GetPrefab(GameObject prefab)
		{
			UIPoolComponent ret = null;
			Queue<UIPoolComponent> prefabQueue;
			if(prefabPool.TryGetValue(prefab, out prefabQueue) && prefabQueue.Count > 0)
				ret = prefabQueue.Dequeue();
			
			return ret;
		}
	}
}
