/*
 * The new UI object of a GUI box: holds the box's window (placed and faded with the box) and the
 * objects its content created, so they go back to the UI pool when the content is laid out again
 * (ToPoolRecalculate) or the box closes (ToPool). Objects added as "Unregister" stay until the box
 * closes. Control labels (virtual controls) are ticked each frame.
 */
using System.Collections.Generic;
using Makinom.UI;
using UnityEngine;

namespace Makinom.Behaviours
{
	[AddComponentMenu("")]
	public class GUIBoxComponent : MonoBehaviour
	{
		private GUIBox box;

		private RectTransform boxTransform;

		private RectTransform contentTransform;

		private CanvasGroup canvasGroup;

		// pooled when the content is recalculated
		private List<RectTransform> textLabels = new List<RectTransform>();

		private List<RectTransform> imageLabels = new List<RectTransform>();

		private List<UIPoolComponent> prefabs = new List<UIPoolComponent>();

		private List<GameObject> objects = new List<GameObject>();

		// pooled when the box closes
		private List<RectTransform> keptTextLabels = new List<RectTransform>();

		private List<RectTransform> keptImageLabels = new List<RectTransform>();

		private List<UIPoolComponent> keptPrefabs = new List<UIPoolComponent>();

		private List<ControlLabel> controlLabels = new List<ControlLabel>();

		public GUIBox Box
		{
			get { return this.box; }
		}

		/// <summary>
		/// Connects the component with its box, the box's window and content transforms.
		/// </summary>
		public void Init(GUIBox box, RectTransform boxTransform, RectTransform contentTransform, CanvasGroup canvasGroup)
		{
			this.box = box;
			this.boxTransform = boxTransform;
			this.contentTransform = contentTransform;
			this.canvasGroup = canvasGroup;
			this.UpdateBox();
		}

		/// <summary>
		/// Forgets all registered objects (without pooling them).
		/// </summary>
		public void Clear()
		{
			this.textLabels.Clear();
			this.imageLabels.Clear();
			this.prefabs.Clear();
			this.objects.Clear();
			this.keptTextLabels.Clear();
			this.keptImageLabels.Clear();
			this.keptPrefabs.Clear();
			this.controlLabels.Clear();
		}

		/*
		============================================================================
		Registering objects
		============================================================================
		*/
		public void AddTextLabel(RectTransform label)
		{
			if(label != null && !this.textLabels.Contains(label))
			{
				this.textLabels.Add(label);
			}
		}

		public void AddTextLabelUnregister(RectTransform label)
		{
			if(label != null && !this.keptTextLabels.Contains(label))
			{
				this.keptTextLabels.Add(label);
			}
		}

		public void AddImageLabel(RectTransform label)
		{
			if(label != null && !this.imageLabels.Contains(label))
			{
				this.imageLabels.Add(label);
			}
		}

		public void AddImageLabelUnregister(RectTransform label)
		{
			if(label != null && !this.keptImageLabels.Contains(label))
			{
				this.keptImageLabels.Add(label);
			}
		}

		/// <summary>
		/// An object made from the prefab, pooled when the content is recalculated.
		/// </summary>
		public void AddPrefab(GameObject prefab, GameObject instance)
		{
			if(prefab != null && instance != null)
			{
				UIPoolComponent pool = UIPoolComponent.Mark(instance, prefab);
				if(!this.prefabs.Contains(pool))
				{
					this.prefabs.Add(pool);
				}
			}
		}

		/// <summary>
		/// An object made from the prefab, pooled when the box closes.
		/// </summary>
		public void AddPrefabUnregister(GameObject prefab, GameObject instance)
		{
			if(prefab != null && instance != null)
			{
				UIPoolComponent pool = UIPoolComponent.Mark(instance, prefab);
				if(!this.keptPrefabs.Contains(pool))
				{
					this.keptPrefabs.Add(pool);
				}
			}
		}

		/// <summary>
		/// A plain object of the content, destroyed when the content is recalculated.
		/// </summary>
		public void AddObject(GameObject gameObject)
		{
			if(gameObject != null && !this.objects.Contains(gameObject))
			{
				this.objects.Add(gameObject);
			}
		}

		public void AddControlLabel(ControlLabel label)
		{
			if(label != null && !this.controlLabels.Contains(label))
			{
				this.controlLabels.Add(label);
			}
		}

		/*
		============================================================================
		Pooling
		============================================================================
		*/
		/// <summary>
		/// The content's objects go back to the pool before it is laid out again.
		/// </summary>
		public void ToPoolRecalculate()
		{
			if(Maki.GUI.NewUIPool != null)
			{
				Maki.GUI.NewUIPool.Add(this.textLabels, this.imageLabels, this.prefabs);
			}
			this.textLabels.Clear();
			this.imageLabels.Clear();
			this.prefabs.Clear();
			// their images are image labels, pooled above
			this.controlLabels.Clear();
			for(int i = 0; i < this.objects.Count; i++)
			{
				if(this.objects[i] != null)
				{
					UnityWrapper.Destroy(this.objects[i]);
				}
			}
			this.objects.Clear();
		}

		/// <summary>
		/// All objects go back to the pool (the box closes).
		/// </summary>
		public void ToPool()
		{
			this.ToPoolRecalculate();
			if(Maki.GUI.NewUIPool != null)
			{
				Maki.GUI.NewUIPool.Add(this.keptTextLabels, this.keptImageLabels, this.keptPrefabs);
			}
			this.keptTextLabels.Clear();
			this.keptImageLabels.Clear();
			this.keptPrefabs.Clear();
		}

		/*
		============================================================================
		Box
		============================================================================
		*/
		/// <summary>
		/// Places the window at the box's window rect and shows/hides it.
		/// </summary>
		public void UpdateBox()
		{
			if(this.box != null)
			{
				if(this.boxTransform != null)
				{
					UIHelper.UpdateBounds(this.boxTransform, this.box.windowRect);
				}
				if(this.contentTransform != null)
				{
					this.contentTransform.sizeDelta = new Vector2(this.box.windowRect.width, this.box.windowRect.height);
				}
				bool show = !this.box.hidden && (this.box.IsOpened || this.box.IsOpening || this.box.IsClosing);
				if(this.gameObject.activeSelf != show)
				{
					this.gameObject.SetActive(show);
				}
				this.UpdateColors();
			}
		}

		/// <summary>
		/// Fades the window with the box's color alpha; tooltips never block the pointer.
		/// </summary>
		public void UpdateColors()
		{
			if(this.box != null && this.canvasGroup != null)
			{
				this.canvasGroup.alpha = this.box.color.a;
				this.canvasGroup.interactable = !this.box.disableChoice;
			}
		}

		private void Update()
		{
			for(int i = 0; i < this.controlLabels.Count; i++)
			{
				this.controlLabels[i].Tick();
			}
		}
	}
}
