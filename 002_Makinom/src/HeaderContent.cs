using UnityEngine;

using Makinom.UI;

namespace Makinom
{
	/// <summary>
	/// The header content.
	/// </summary>
	public class HeaderContent
	{
		/// <summary>
		/// The title label content
		/// </summary>
		public MultiContent titleLabel;
		/// <summary>
		/// The main content label.
		/// </summary>
		public MultiContent contentLabel;
		/// <summary>
		/// The info content.
		/// </summary>
		public MultiContent infoLabel;

		/// <summary>
		/// The title.
		/// </summary>
		private string title = "";
		/// <summary>
		/// The content.
		/// </summary>
		private string content = "";
		/// <summary>
		/// The info text.
		/// </summary>
		private string info = "";
	
		/// <summary>
		/// The icon size.
		/// </summary>
		private IconSizeSetting iconSize;
	

		/// <summary>
		/// Gets the height.
		/// </summary>
		public float Height
		{
			get
			{
				float height = titleLabel != null ? titleLabel.bounds.height : 0.0f;
				if(contentLabel != null && height < contentLabel.bounds.height)
				{
					height = contentLabel.bounds.height;
				}
				if(infoLabel != null && height < infoLabel.bounds.height)
				{
					height = infoLabel.bounds.height;
				}
				return height;
			}
		}

		/// <summary>
		/// Gets or sets the icon size.
		/// </summary>
		public IconSizeSetting IconSize
		{
			get
			{
				return iconSize;
			}
			set
			{
				iconSize = value;
			}
		}
	

		/// <summary>
		/// Initializes a new instance of the <see cref="HeaderContent"/> class.
		/// </summary>
		public HeaderContent()
		{
			this.title = "";
			this.content = "";
			this.info = "";
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="HeaderContent"/> class.
		/// </summary>
		/// <param name="content">The content.</param>
		public HeaderContent(string content)
		{
			this.title = "";
			this.content = content;
			this.info = "";
			ReplaceSpecials();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="HeaderContent"/> class.
		/// </summary>
		/// <param name="content">The content.</param>
		/// <param name="info">The info.</param>
		public HeaderContent(string content, string info)
		{
			this.title = "";
			this.content = content;
			this.info = info;
			ReplaceSpecials();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="HeaderContent"/> class.
		/// </summary>
		/// <param name="title">The title.</param>
		/// <param name="content">The content.</param>
		/// <param name="info">The info.</param>
		public HeaderContent(string title, string content, string info)
		{
			this.title = title;
			this.content = content;
			this.info = info;
			ReplaceSpecials();
		}


		/// <summary>
		/// Replaces special text.
		/// </summary>
		private void ReplaceSpecials()
		{
			if(title != "")
			{
				TextHelper.ReplaceSpecials(ref title, Maki.Game.Variables);
			}
			if(content != "")
			{
				TextHelper.ReplaceSpecials(ref content, Maki.Game.Variables);
			}
			if(info != "")
			{
				TextHelper.ReplaceSpecials(ref info, Maki.Game.Variables);
			}
		}


		/// <summary>
		/// Initialize the header content title.
		/// </summary>
		/// <param name="textBounds">The text bounds.</param>
		/// <param name="settings">The header settings.</param>
		public void InitTitle(Rect textBounds, HeaderSettings settings)
		{
			if(title != "")
			{
				textBounds.x += settings.padding.x;
				textBounds.y += settings.padding.y;
				textBounds.width -= settings.padding.x + settings.padding.z;
				textBounds.height -= settings.padding.y + settings.padding.w;
			
				titleLabel = new MultiContent(title, null, null, textBounds, BoxHeightAdjustment.Auto, settings.oneline, (TextFormat)settings.textFormat, iconSize);
			}
			else
			{
				titleLabel = null;
			}
		}

		/// <summary>
		/// Initialize the content.
		/// </summary>
		/// <param name="textBounds">The text bounds.</param>
		/// <param name="settings">The header settings.</param>
		public void InitContent(Rect textBounds, HeaderSettings settings)
		{
			if(content != "")
			{
				textBounds.x += settings.padding.x;
				textBounds.y += settings.padding.y;
				textBounds.width -= settings.padding.x + settings.padding.z;
				textBounds.height -= settings.padding.y + settings.padding.w;
			
				contentLabel = new MultiContent(content, null, null, textBounds, BoxHeightAdjustment.Auto, settings.oneline, (TextFormat)settings.textFormat, iconSize);
			}
			else
			{
				contentLabel = null;
			}
		}
	
		/// <summary>
		/// Initialize the info.
		/// </summary>
		/// <param name="textBounds">The text bounds.</param>
		/// <param name="settings">The header settings.</param>
		public void InitInfo(Rect textBounds, HeaderSettings settings)
		{
			if(info != "")
			{
				textBounds.x += settings.padding.x;
				textBounds.y += settings.padding.y;
				textBounds.width -= settings.padding.x + settings.padding.z;
				textBounds.height -= settings.padding.y + settings.padding.w;
			
				infoLabel = new MultiContent(info, null, null, textBounds, BoxHeightAdjustment.Auto, settings.oneline, (TextFormat)settings.textFormat, iconSize);
			}
			else
			{
				infoLabel = null;
			}
		}
	}
}
