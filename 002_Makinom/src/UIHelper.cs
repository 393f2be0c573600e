using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


namespace Makinom {
	/// <summary>
	/// Collection of function to generate an ugui hierarchy to show the UI.
	/// </summary>
	public static class UIHelper {
		private static TextGenerator textGenerator;
		private static TextGenerationSettings textGenerationSettings;

		#region Creation
		/// <summary>
		/// Creates the ugui canvas the game will be drawn on. Should only be done once.
		/// </summary>
		public static Canvas CreateCanvas() {
			GameObject newUICanvas = new GameObject("MakinomCanvas", typeof(RectTransform));
			newUICanvas.transform.SetParent(Maki.Core.GameObject.transform, false);
			newUICanvas.layer = Maki.GUI.Settings.newUI.layer;

			Canvas createdCanvas = newUICanvas.AddComponent<Canvas>();

			if (Maki.GUI.Settings.newUI.useScreenSpaceCamera)
            {
				createdCanvas.renderMode = RenderMode.ScreenSpaceCamera;
			}
			else
            {
				createdCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
			}

			createdCanvas.pixelPerfect = Maki.GUI.Settings.newUI.pixelPerfect;
			newUICanvas.AddComponent<GraphicRaycaster>();

			return createdCanvas;
        }

		/// <summary>
		/// Creates the ugui event system to allow input. Should only be done once.
		/// </summary>
		public static EventSystem CreateEventSystem() {
			GameObject GUIControl = new GameObject("EventSystem");
			GUIControl.transform.SetParent(Maki.Core.GameObject.transform, false);
			GUIControl.layer = Maki.GUI.Settings.newUI.layer;
			EventSystem createdEventManager = GUIControl.AddComponent<EventSystem>();
			createdEventManager.sendNavigationEvents = false;
			createdEventManager.pixelDragThreshold = Maki.GUI.Settings.newUI.pixelDragThreshold;
			Makinom.Behaviours.MakinomInputModule createdMakinomInput = GUIControl.AddComponent<Makinom.Behaviours.MakinomInputModule>();
			return createdEventManager;
		}
		/// <summary>
		/// Creates a layer for the UI.
		/// </summary>
		/// <param name="name">GameObject name.</param>
		/// <param name="parent">Parent GameObject.</param>
		public static GameObject CreateLayer(string name, GameObject parent) {
			GameObject newLayer = new GameObject(name, typeof(RectTransform));

			if (parent != null) {
				newLayer.transform.SetParent(parent.transform, false);
			}

			newLayer.layer = Maki.GUI.Settings.newUI.layer;

			RectTransform layerTransform = newLayer.GetComponent<RectTransform>();

			if (layerTransform == null) {
				layerTransform = newLayer.AddComponent<RectTransform>();
			}

			layerTransform.anchorMin = Vector2.zero;
			layerTransform.anchorMax = Vector2.one;

			layerTransform.anchoredPosition = Vector2.zero;
			layerTransform.sizeDelta = Vector2.zero;

			return newLayer;
		}

		/// <summary>
		/// Creates a layer for UI images.
		/// </summary>
		/// <param name="name">GameObject name.</param>
		/// <param name="parent">Parent GameObject.</param>
		public static GameObject CreateImageLayer(string name, GameObject parent)
        {
			GameObject newLayer = new GameObject(name, typeof(RectTransform));

			if (parent != null)
			{
				newLayer.transform.SetParent(parent.transform, false);
			}

			newLayer.layer = Maki.GUI.Settings.newUI.layer;

			RectTransform layerTransform = newLayer.GetComponent<RectTransform>();

			if (layerTransform == null)
			{
				layerTransform = newLayer.AddComponent<RectTransform>();
			}

			layerTransform.anchorMin = Vector2.zero;
			layerTransform.anchorMax = Vector2.one;

			layerTransform.anchoredPosition = Vector2.zero;
			layerTransform.sizeDelta = Vector2.zero;


			CanvasGroup group = newLayer.AddComponent<CanvasGroup>();
			group.interactable = false;
			group.blocksRaycasts = false;

			return newLayer;
		}

		/// <summary>
		/// Creates a visual GUIBox, on the base of a basic GUIBox.
		/// </summary>
		/// <param name="box">The basic GUIBox.</param>
		/// <param name="parent">Parent GameObject.</param>
		public static void CreateGUIBox(GUIBox box, GameObject parent) {
			if (box.uiComponent != null)
			{
				UnityWrapper.Destroy(box.uiComponent.gameObject);
			}

			GameObject baseBox = CreateBaseObject(box.Settings.name, box.windowRect, parent);
			baseBox.SetActive(false);

			CanvasGroup group = baseBox.GetComponent<CanvasGroup>();
			if (group == null)
			{
				group = baseBox.AddComponent<CanvasGroup>();
			}

			box.uiComponent = baseBox.AddComponent<Makinom.Behaviours.GUIBoxComponent>();
			box.uiComponent.Clear();

			GameObject prefab = (GameObject)box.Skins.contentBoxPrefab;

			if (box.Settings.showBox && prefab != null)
			{
				var pool = Maki.GUI.NewUIPool.GetPrefab(prefab);
				if (pool != null)
				{
					box.gameObject = pool.gameObject;
				}
				else
				{
					box.gameObject = UnityWrapper.Instantiate(prefab);
				}

				box.uiComponent.AddPrefabUnregister(prefab, box.gameObject);
			}
			else
			{
				box.gameObject = new GameObject("Content Box", typeof(RectTransform));
				box.gameObject.layer = Maki.GUI.Settings.newUI.layer;
			}

			box.gameObject.transform.SetParent(baseBox.transform, false);

			RectTransform rectTransform = box.gameObject.GetComponent<RectTransform>();
			if (rectTransform == null)
			{
				rectTransform = box.gameObject.AddComponent<RectTransform>();
			}

			rectTransform.anchorMin = new Vector2(0f, 1f);
			rectTransform.anchorMax = new Vector2(0f, 1f);
			rectTransform.pivot = new Vector2(0f, 1f);
			rectTransform.localScale = Vector3.one;
			rectTransform.anchoredPosition = Vector2.zero;

			box.uiComponent.Init(box, baseBox.GetComponent<RectTransform>(), rectTransform, group);

			if (box.IsTooltip)
			{
				// Prevents tooltip from capturing mouse clicks.
				group.blocksRaycasts = false;
			}
		}

		/// <summary>
		/// Basic function to create a UI GameObject.
		/// </summary>
		/// <param name="name">GameObject name.</param>
		/// <param name="bounds">Relative boundaries from top left.</param>
		/// <param name="parent">Parent GameObject.</param>
		public static GameObject CreateBaseObject(string name, Rect bounds, GameObject parent) {
			GameObject newObject = new GameObject(name, typeof(RectTransform));

			if (parent != null) {
				newObject.transform.SetParent(parent.transform, false);
			}
			newObject.layer = Maki.GUI.Settings.newUI.layer;

			RectTransform newObjectTransform = newObject.GetComponent<RectTransform>();
			if (newObjectTransform == null) {
				newObjectTransform = newObject.AddComponent<RectTransform>();
			}

			newObjectTransform.anchorMin = new Vector2(0, 1);
			newObjectTransform.anchorMax = new Vector2(0, 1);
			newObjectTransform.pivot = new Vector2(0, 1);
			newObjectTransform.localScale = Vector3.one;

			newObjectTransform.anchoredPosition = new Vector2(bounds.x, -bounds.y);
			newObjectTransform.sizeDelta = new Vector2(bounds.width, bounds.height);

			return newObject;
		}

		/// <summary>
		/// Basic function to create and instantiate a prefab.
		/// </summary>
		/// <param name="prefab">The prefab to instantiate.</param>
		/// <param name="name">GameObject name.</param>
		/// <param name="bounds">Relative boundaries frim top left.</param>
		/// <param name="parent">Parent GameObject.</param>
		public static GameObject InstantiateObject(GameObject prefab, string name, Rect bounds, GameObject parent)
		{
			// Instatiate prefab or get from pool component.
			var pool = Maki.GUI.NewUIPool.GetPrefab(prefab);
			if (pool != null)
            {
				pool.gameObject.name = name;

				if (parent != null)
                {
					pool.transform.SetParent(parent.transform, false);
				}

				if (pool.gameObject.activeInHierarchy == false) {
					pool.gameObject.SetActive(true);
				}

				RectTransform boxTransform = pool.gameObject.GetComponent<RectTransform>();
				if (boxTransform == null) {
					boxTransform = pool.gameObject.AddComponent<RectTransform>();
				}

				boxTransform.anchorMin = new Vector2(0, 1);
				boxTransform.anchorMax = new Vector2(0, 1);
				boxTransform.pivot = new Vector2(0, 1);
				boxTransform.localScale = Vector3.one;

				boxTransform.anchoredPosition = new Vector2(bounds.x, -bounds.y);
				boxTransform.sizeDelta = new Vector2(bounds.width, bounds.height);

				return pool.gameObject;
			}
			else
            {
				GameObject newObject = UnityWrapper.Instantiate(prefab);
				newObject.name = name;

				if (parent != null)
				{
					newObject.transform.SetParent(parent.transform, false);
				}

				RectTransform boxTransform = newObject.GetComponent<RectTransform>();
				if (boxTransform == null)
				{
					boxTransform = newObject.AddComponent<RectTransform>();
				}

				boxTransform.anchorMin = new Vector2(0, 1);
				boxTransform.anchorMax = new Vector2(0, 1);
				boxTransform.pivot = new Vector2(0, 1);
				boxTransform.localScale = Vector3.one;

				boxTransform.anchoredPosition = new Vector2(bounds.x, -bounds.y);
				boxTransform.sizeDelta = new Vector2(bounds.width, bounds.height);

				return newObject;
			}
		}

		/// <summary>
		/// Basic function to create a UI GameObject.
		/// </summary>
		/// <param name="name">GameObject name.</param>
		/// <param name="maskTexture">Mask texture. Null if rect mask.</param>
		/// <param name="bounds">Relative boundaries from top left.</param>
		/// <param name="parent">Parent GameObject.</param>
		public static GameObject CreateContentPanel(string name, Texture maskTexture, Rect bounds, GameObject parent) {
			GameObject newObject = new GameObject(name, typeof(RectTransform));

			if (parent != null) {
				newObject.transform.SetParent(parent.transform, false);
			}
			newObject.layer = Maki.GUI.Settings.newUI.layer;

			RectTransform newObjectTransform = newObject.GetComponent<RectTransform>();
			if (newObjectTransform == null) {
				newObjectTransform = newObject.AddComponent<RectTransform>();
			}

			newObjectTransform.anchorMin = new Vector2(0, 1);
			newObjectTransform.anchorMax = new Vector2(0, 1);
			newObjectTransform.pivot = new Vector2(0, 1);
			newObjectTransform.localScale = Vector3.one;

			newObjectTransform.anchoredPosition = new Vector2(bounds.x, -bounds.y);
			newObjectTransform.sizeDelta = new Vector2(bounds.width, bounds.height);

			if (maskTexture != null) {
				Mask mask = newObject.AddComponent<Mask>();
				RawImage img = newObject.AddComponent<RawImage>();

				mask.showMaskGraphic = false;

				img.texture = maskTexture as Texture;
			}
			else {
				newObject.AddComponent<RectMask2D>();
			}

			return newObject;
		}

		/// <summary>
		/// Makes a GameObject a scroll rect.
		/// </summary>
		/// <param name="gameObject">The target object to have the scroll rect.</param>
		/// <param name="scrollSpeed">The scroll speed.</param>
		/// <param name="verticalScrolling">If false, then horizontal.</param>
		public static ScrollRect AddScrollRect(GameObject gameObject, float scrollSpeed, bool verticalScrolling) {
			ScrollRect component = gameObject.AddComponent<ScrollRect>();
			component.horizontal = !verticalScrolling;
			component.vertical = verticalScrolling;
			component.verticalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHide;
			component.scrollSensitivity = scrollSpeed;
			return component;
		}

		/// <summary>
		/// Adds a scroll bar to a scroll rect GameObject.
		/// </summary>
		/// <param name="scroll">The scroll rect.</param>
		/// <param name="padding">The padding between the scroll rect and this.</param>
		/// <param name="scrollbarPrefab">The scroll bar prefab.</param>
		/// <param name="parent">The parent GameObject this will be added to.</param>
		public static GameObject AddScrollBar(ScrollRect scroll, float padding, GameObject scrollbarPrefab, GameObject parent) {
			GameObject scrollbar = null;

			if (scrollbarPrefab != null) {
				RectTransform scrollRect = scroll.GetComponent<RectTransform>();

				scrollbar = UnityWrapper.Instantiate(scrollbarPrefab);
				scrollbar.name = "Vertical Scrollbar";

				if (parent != null) {
					scrollbar.transform.SetParent(parent.transform, false);
				}

				RectTransform barTransform = scrollbar.GetComponent<RectTransform>();
				if (barTransform == null) {
					barTransform = scrollbar.AddComponent<RectTransform>();
				}

				barTransform.anchorMin = new Vector2(0, 1);
				barTransform.anchorMax = new Vector2(0, 1);
				barTransform.pivot = new Vector2(0, 1);
				barTransform.localScale = Vector3.one;

				barTransform.anchoredPosition = scrollRect.anchoredPosition + new Vector2(scrollRect.sizeDelta.x + padding, 0);
				barTransform.sizeDelta = new Vector2(barTransform.sizeDelta.x, scrollRect.sizeDelta.y);

				var group = ComponentHelper.Get<CanvasGroup>(scrollbar);
				group.interactable = true;
				group.ignoreParentGroups = true;

				// Defer control to Unity's ScrollRect (autoscroll, increases/decreases of button, ...)
				scroll.verticalScrollbar = scrollbar.GetComponent<Scrollbar>();
			}

			return scrollbar;
		}

		/// <summary>
		/// Updates the scrollbar's values.
		/// </summary>
		/// <param name="scrollbar">The scroll bar prefab-gameobject.</param>
		/// <param name="scroll">The scroll rect.</param>
		/// <param name="padding">The padding between the scroll rect and this.</param>
		public static void UpdateScrollBar(GameObject scrollbar, ScrollRect scroll, float padding) {
			if (scrollbar != null && scroll != null) {

				RectTransform barTransform = scrollbar.GetComponent<RectTransform>();
				RectTransform scrollRect = scroll.GetComponent<RectTransform>();

				// Reset position and scale.
				barTransform.anchoredPosition = scrollRect.anchoredPosition + new Vector2(scrollRect.sizeDelta.x + padding, 0);
				barTransform.sizeDelta = new Vector2(barTransform.sizeDelta.x, scrollRect.sizeDelta.y);
			}
		}

		/// <summary>
		/// Set's the RectTransform of a GameObject as the content of a scroll rect GameObject.
		/// </summary>
		/// <param name="scroll">The scroll rect.</param>
		/// <param name="content">The content's RectTransform.</param>
		public static void SetScrollContent(ScrollRect scroll, RectTransform content) {
			if (scroll != null && content != null) {
				scroll.content = content;

				if(content.GetComponent<CanvasRenderer>() == null) {
					content.gameObject.AddComponent<CanvasRenderer>();
                }
				if (content.GetComponent<MaskableGraphic>() == null) {
					content.gameObject.AddComponent<RawImage>().color = new Color(0, 0, 0, 0);
				}
			}
		}

		/// <summary>
		/// Creates a text GameObject.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="bounds">Relative location (top left is zero).</param>
		/// <param name="textFormat">The text's display format.</param>
		/// <param name="parent">The parent GameObject.</param>
		 public static GameObject CreateText(string text, Rect bounds, TextFormat textFormat, GameObject parent)
		{
			var faster = Maki.GUI.NewUIPool.GetTextLabel();

			if (faster != null)
            {
				if (parent != null)
                {
					faster.transform.SetParent(parent.transform, false);
				}

				if (faster.gameObject.activeInHierarchy == false)
                {
					faster.gameObject.SetActive(true);
				}

				faster.anchorMin = new Vector2(0, 1);
				faster.anchorMax = new Vector2(0, 1);
				faster.pivot = new Vector2(0, 1);
				faster.localScale = Vector3.one;

				UpdateText(faster, text, bounds, textFormat);

				return faster.gameObject;
			}
			else 
            {
				GameObject baseObject = CreateBaseObject("Text", bounds, parent);

				baseObject.AddComponent<CanvasRenderer>();

				UnityEngine.UI.Text textComp = baseObject.AddComponent<Text>();

				textComp.text = text;

				textComp.horizontalOverflow = HorizontalWrapMode.Overflow;
				textComp.verticalOverflow = VerticalWrapMode.Overflow;

				textComp.font = textFormat.font != null ? textFormat.font : Maki.GUI.Settings.newUI.defaultFont.Load<Font>();
				textComp.fontSize = textFormat.fontSize;
				textComp.fontStyle = textFormat.fontStyle;
				textComp.color = textFormat.color;
				textComp.alignment = TextAnchor.UpperLeft;
				textComp.raycastTarget = false;

				if (textFormat.showShadow) {
					Shadow shadowTextComp = baseObject.AddComponent<Shadow>();

					shadowTextComp.effectColor = textFormat.shadowColor;
					shadowTextComp.effectDistance = new Vector2(textFormat.shadowOffset.x, -textFormat.shadowOffset.y);
				}

				if (textFormat.showOutline) {
					Outline outlineTextComp = baseObject.AddComponent<Outline>();

					outlineTextComp.effectColor = textFormat.outlineColor;
					outlineTextComp.effectDistance = new Vector2(textFormat.outlineOffset.x, -textFormat.outlineOffset.y);
				}

				return baseObject;
			}
		}

		/// <summary>
		/// Creates an image GameObject.
		/// </summary>
		/// <param name="texture">The image's texture.</param>
		/// <param name="material">The image's material.</param>
		/// <param name="bounds">Relative location (top left is zero).</param>
		/// <param name="parent">The parent GameObject.</param>
		public static GameObject CreateImageForce(Texture texture, Material material, Rect bounds, GameObject parent)
		{
			GameObject baseObject = CreateBaseObject("Image", bounds, parent);

			baseObject.AddComponent<CanvasRenderer>();

			RawImage imageComp = baseObject.AddComponent<RawImage>();

			imageComp.texture = texture;
			if (material != null) { material.mainTexture = texture; }
			imageComp.material = material;
			imageComp.raycastTarget = false;

			return baseObject;
		}

		/// <summary>
		/// Creates an image GameObject.
		/// Performance: Reuses previous GameObjects that are not accessible anymore.
		/// </summary>
		/// <param name="texture">The image's texture.</param>
		/// <param name="material">The image's material.</param>
		/// <param name="bounds">Relative location (top left is zero).</param>
		/// <param name="parent">The parent GameObject.</param>
		public static GameObject CreateImage(Texture texture, Material material, Rect bounds, GameObject parent)
        {
			var faster = Maki.GUI.NewUIPool.GetImageLabel();

			if (faster != null)
            {
				if (parent != null)
				{
					faster.transform.SetParent(parent.transform, false);
				}

				if (faster.gameObject.activeInHierarchy == false)
				{
					faster.gameObject.SetActive(true);
				}

				faster.anchorMin = new Vector2(0, 1);
				faster.anchorMax = new Vector2(0, 1);
				faster.pivot = new Vector2(0, 1);
				faster.localScale = Vector3.one;

				UpdateImage(faster, texture, material, bounds);

				return faster.gameObject;
			}
            else
            {
				GameObject baseObject = CreateBaseObject("Image", bounds, parent);

				baseObject.AddComponent<CanvasRenderer>();

				RawImage imageComp = baseObject.AddComponent<RawImage>();

				imageComp.texture = texture;
				if (material != null) { material.mainTexture = texture; }
				imageComp.material = material;
				imageComp.uvRect = new Rect(0, 0, 1, 1);
				imageComp.raycastTarget = false;

				return baseObject;
			}
        }

		/// <summary>
		/// Creates an image GameObject.
		/// Performance: Reuses previous GameObjects that are not accessible anymore.
		/// </summary>
		/// <param name="texture">The image's texture.</param>
		/// <param name="material">The image's material.</param>
		/// <param name="texCoords">The image's texture's crop location.</param>
		/// <param name="bounds">Relative location (top left is zero).</param>
		/// <param name="parent">The parent GameObject.</param>
		public static GameObject CreateImage(Texture texture, Material material, Rect texCoords, Rect bounds, GameObject parent) {
			var faster = Maki.GUI.NewUIPool.GetImageLabel();

			if (faster != null)
			{
				if (parent != null)
				{
					faster.transform.SetParent(parent.transform, false);
				}

				if (faster.gameObject.activeInHierarchy == false)
				{
					faster.gameObject.SetActive(true);
				}

				faster.anchorMin = new Vector2(0, 1);
				faster.anchorMax = new Vector2(0, 1);
				faster.pivot = new Vector2(0, 1);
				faster.localScale = Vector3.one;

				UpdateImage(faster, texture, material, texCoords, bounds);

				return faster.gameObject;
			}
			else
			{
				GameObject baseObject = CreateBaseObject("Image", bounds, parent);

				baseObject.AddComponent<CanvasRenderer>();

				RawImage imageComp = baseObject.AddComponent<RawImage>();

				imageComp.texture = texture;
				if (material != null)
                {
					material.mainTexture = texture;
				}
				imageComp.material = material;
				imageComp.uvRect = texCoords;
				imageComp.raycastTarget = false;

				return baseObject;
			}
		}
		#endregion

		#region Updating
		/// <summary>
		/// Updates the UI object's bounds (location and size).
		/// </summary>
		/// <param name="rect">The object's RectTransform.</param>
		/// <param name="bounds">The new bounds.</param>
		public static void UpdateBounds(RectTransform rect, Rect bounds) {
			rect.anchoredPosition = new Vector2(bounds.x, -bounds.y);
			rect.sizeDelta = new Vector2(bounds.width, bounds.height);
		}

		/// <summary>
		/// Gets the shadow component (if exists) of a GameObject, that is NOT an Outline.
		/// </summary>
		/// <param name="gameObject">The target GameObject.</param>
		static Shadow GetShadow(GameObject gameObject) {
			Shadow[] shadows = gameObject.GetComponents<Shadow>();

			for (int i = 0; i < shadows.Length; i++) {
				if (shadows[i] is Outline == false) {
					return shadows[i];
				}
			}

			return null;
		}

		/// <summary>
		/// Updates the text's format.
		/// </summary>
		/// <param name="textComp">The text component.</param>
		/// <param name="textFormat">The new text format.</param>
		public static void UpdateTextFormat(Text textComp, TextFormat textFormat) {
			textComp.font = textFormat.font != null ? textFormat.font : Maki.GUI.Settings.newUI.defaultFont.Load<Font>();
			textComp.fontSize = textFormat.fontSize;
			textComp.fontStyle = textFormat.fontStyle;
			textComp.color = textFormat.color;
			textComp.alignment = TextAnchor.UpperLeft;

			// SHADOW

			if (textFormat.showShadow) {
				Shadow shadowTextComp = GetShadow(textComp.gameObject);
				if (shadowTextComp == null) {
					shadowTextComp = textComp.gameObject.AddComponent<Shadow>();
				}

				shadowTextComp.enabled = true;
				
				shadowTextComp.effectColor = textFormat.shadowColor;
				shadowTextComp.effectDistance = new Vector2(textFormat.shadowOffset.x, -textFormat.shadowOffset.y);
			}
			else {
				Shadow shadowTextComp = GetShadow(textComp.gameObject);

				if (shadowTextComp != null) {
					shadowTextComp.enabled = false;
				}
			}

			// OUTLINE

			if (textFormat.showOutline) {
				Outline outlineTextComp = textComp.gameObject.GetComponent<Outline>();
				if (outlineTextComp == null) {
					outlineTextComp = textComp.gameObject.AddComponent<Outline>();
				}

				outlineTextComp.enabled = true;
				
				outlineTextComp.effectColor = textFormat.outlineColor;
				outlineTextComp.effectDistance = new Vector2(textFormat.outlineOffset.x, -textFormat.outlineOffset.y);
			}
			else {
				Outline outlineTextComp = textComp.gameObject.GetComponent<Outline>();

				if (outlineTextComp != null) {
					outlineTextComp.enabled = false;
				}
			}
		}

		/// <summary>
		/// Updates the text GameObject's value.
		/// </summary>
		/// <param name="rect">The text's RectTransform.</param>
		/// <param name="text">The new text.</param>
		/// <param name="bounds">The new text's relative display bounds.</param>
		/// <param name="textFormat">The new text's display format.</param>
		public static void UpdateText(RectTransform rect, string text, Rect bounds, TextFormat textFormat) {
			rect.anchoredPosition = new Vector3(bounds.x, -bounds.y, 0);
			rect.sizeDelta = new Vector2(bounds.width, bounds.height);

			// TEXT COMP

			Text textComp = rect.gameObject.GetComponent<Text>();

			if (textComp == null) {
				textComp = rect.gameObject.AddComponent<Text>();
			}

			textComp.enabled = true;

			textComp.text = text;

			textComp.horizontalOverflow = HorizontalWrapMode.Overflow;
			textComp.verticalOverflow = VerticalWrapMode.Overflow;

			// TEXT FORMAT
			UpdateTextFormat(textComp, textFormat);
		}

		/// <summary>
		/// Updates the image's value.
		/// </summary>
		/// <param name="rect">The image's RectTransform.</param>
		/// <param name="texture">The new image's texture.</param>
		/// <param name="material">The image's material.</param>
		/// <param name="bounds">The new image's bounds.</param>
		public static void UpdateImage(RectTransform rect, Texture texture, Material material, Rect bounds) {

			rect.anchoredPosition = new Vector2(bounds.x, -bounds.y);
			rect.sizeDelta = new Vector2(bounds.width, bounds.height);

			RawImage rawImage = rect.gameObject.GetComponent<RawImage>();
			if (rawImage == null) {
				rawImage = rect.gameObject.AddComponent<RawImage>();
			}
			
			rawImage.enabled = true;
			
			rawImage.texture = texture;
			if (material != null) { material.mainTexture = texture; }
			rawImage.material = material;
			rawImage.uvRect = new Rect(0, 0, 1, 1);
		}

		/// <summary>
		/// Updates the image's value.
		/// </summary>
		/// <param name="rect">The image's RectTransform.</param>
		/// <param name="texture">The new image's texture.</param>
		/// <param name="material">The image's material.</param>
		/// <param name="texCoords">The new image's texture's crop location.</param>
		/// <param name="bounds">The new image's bounds.</param>
		public static void UpdateImage(RectTransform rect, Texture texture, Material material, Rect texCoords, Rect bounds) {
			rect.anchoredPosition = new Vector2(bounds.x, -bounds.y);
			rect.sizeDelta = new Vector2(bounds.width, bounds.height);

			RawImage rawImage = rect.gameObject.GetComponent<RawImage>();
			if (rawImage == null) {
				rawImage = rect.gameObject.AddComponent<RawImage>();
			}
			
			rawImage.enabled = true;
			
			rawImage.texture = texture;
			if (material != null) { material.mainTexture = texture; }
			rawImage.material = material;
			rawImage.uvRect = texCoords;
		}
		#endregion

		/// <summary>
		/// Calculates the length and height required to fit a text.
		/// </summary>
		/// <param name="text">The text to size.</param>
		/// <param name="textFormat">Formatting the text, e.g. font, font size.</param>
		public static Vector2 CalculateTextSize(string text, TextFormat textFormat) {
			if (textGenerator == null) {
				textGenerator = new TextGenerator();

				textGenerationSettings = new TextGenerationSettings();

				textGenerationSettings.lineSpacing = 1f;
				textGenerationSettings.generateOutOfBounds = true;
				// The text will always fit the first given size, therefore we have this on false.
				textGenerationSettings.resizeTextForBestFit = false;
				textGenerationSettings.updateBounds = true;
				textGenerationSettings.scaleFactor = 1f;

				textGenerationSettings.horizontalOverflow = HorizontalWrapMode.Overflow;
				textGenerationSettings.verticalOverflow = VerticalWrapMode.Overflow;
			}

			if(textFormat.font != null) {
				textGenerationSettings.font = textFormat.font;
			}
			else {
				textGenerationSettings.font = Maki.GUI.Settings.newUI.defaultFont.Load<Font>();
			}
			
			textGenerationSettings.fontSize = textFormat.fontSize;
			textGenerationSettings.fontStyle = textFormat.fontStyle;

			Vector2 trueSize = new Vector2(
				textGenerator.GetPreferredWidth(text, textGenerationSettings),
				textGenerator.GetPreferredHeight(text, textGenerationSettings)
			);

			return trueSize;
		}

		/// <summary>
		/// Adds a raycast being false to a game object (along with interactable attribute)
		/// </summary>
		/// <param name="gameObject">The target GameObject.</param>
		public static void AddNonRaycast(GameObject gameObject) {
			CanvasGroup cg = ComponentHelper.Get<CanvasGroup>(gameObject);
			cg.interactable = false;
			cg.blocksRaycasts = false;
		}

		/// <summary>
		/// Sets the cull off.
		/// </summary>
		public static void Uncull(GameObject gameObject)
		{
			// Workaround for the cull bug.
			CanvasRenderer canvasRender =  gameObject.GetComponentInChildren<CanvasRenderer>();
			if (canvasRender != null)
			{
				canvasRender.cull = false;
			}
		}
	}
}
