/*
 * Base of a plugin: a settings class a project selects in its plugin settings (by its type name),
 * with its own public fields as data. Makinom calls OnInitialize once it has started, OnNewGame on
 * each new game and OnLoadGame after a game was loaded; the 'Call Plugin' node calls Call with an
 * information text and continues by its result. The calls do nothing here.
 */
using System;
using UnityEngine;

namespace Makinom
{
	public abstract class BasePluginSettings : BaseTypeData
	{
		public BasePluginSettings()
		{
		}

		/// <summary>
		/// Called once Makinom has started and its handlers exist.
		/// </summary>
		public virtual void OnInitialize()
		{
		}

		/// <summary>
		/// Called when a new game starts.
		/// </summary>
		public virtual void OnNewGame()
		{
		}

		/// <summary>
		/// Called after a saved game was loaded.
		/// </summary>
		public virtual void OnLoadGame()
		{
		}

		/// <summary>
		/// Called by the 'Call Plugin' node; the info text can trigger different things. Returns
		/// whether the call succeeded (false here: the plugin doesn't handle calls).
		/// </summary>
		public virtual bool Call(string info)
		{
			return false;
		}
	}
}
