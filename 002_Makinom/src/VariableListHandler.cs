/*
 * Stores named lists of strings, bools, ints, floats and Vector3 values, with one lazily created
 * dictionary per element type. Each list is kept per key, so the same key can hold a list in
 * several type dictionaries at once. Every mutating path reports to the owning VariableHandler
 * through its Fire methods, with the WithoutNotify variants sending only the general FireChanged.
 * Reads through the list-returning getters hand out copies, while the single-element getters can
 * optionally remove what they return. SaveGame and LoadGame turn the dictionaries into DataObject
 * trees and back, and GetNetworkSync flattens them into one message per element.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Makinom {
	/// <summary>
	/// Holds five nullable dictionaries that start as null and are created on first write; every
	/// reader checks for null first, so an empty handler costs no allocations.
	/// </summary>
	public class VariableListHandler: ISaveData {
		/// <summary>
		/// Receives every change notification; it must be non-null before any method that fires
		/// events is called.
		/// </summary>
		private VariableHandler parent=null;
		private Dictionary<string,List<string> > stringVars=null;
		private Dictionary<string,List<bool> > boolVars=null;
		private Dictionary<string,List<int> > intVars=null;
		private Dictionary<string,List<float> > floatVars=null;
		private Dictionary<string,List<Vector3> > vector3Vars=null;

		/// <summary>
		/// Clear is a no-op here because all dictionaries are still null, so the handler starts
		/// with no dictionaries allocated.
		/// </summary>
		public VariableListHandler(VariableHandler parent){
			this.parent=parent;
			this.Clear();
		}
		/// <summary>
		/// Empties each dictionary that exists but keeps the instances, so later writes reuse them;
		/// no change events are fired here.
		/// </summary>
		public void Clear(){
			if(stringVars!=null)
				this.stringVars.Clear();
			if(boolVars!=null)
				this.boolVars.Clear();
			if(intVars!=null)
				this.intVars.Clear();
			if(floatVars!=null)
				this.floatVars.Clear();
			if(vector3Vars!=null)
				this.vector3Vars.Clear();
		}
		/// <summary>
		/// Merges another handler into this one: keys present in origin replace the same keys here,
		/// keys only present here are kept. Each list is copied, so later edits to origin's lists
		/// do not reach this handler, but the event for each key is fired with origin's own list.
		/// FireChanged is not called.
		/// </summary>
		public void Transfer(VariableListHandler origin){
			// Empty or missing origin dictionaries are skipped entirely, so no dictionary is
			// created here for them.
			if(origin.stringVars!=null && origin.stringVars.Count>0){
				if(stringVars==null)
					stringVars=new Dictionary<string,List<string>>();
				foreach(KeyValuePair<string,List<string> > data in origin.stringVars){
					if(stringVars.ContainsKey(data.Key))
						stringVars[data.Key]=new List<string>(data.Value);
					else
						stringVars.Add(data.Key,new List<string>(data.Value));
					parent.FireStringListChanged(data.Key,data.Value);
				}
			}
			if(origin.boolVars!=null && origin.boolVars.Count>0){
				if(boolVars==null)
					boolVars=new Dictionary<string,List<bool>>();
				foreach(KeyValuePair<string,List<bool> > data in origin.boolVars){
					if(boolVars.ContainsKey(data.Key))
						boolVars[data.Key]=new List<bool>(data.Value);
					else
						boolVars.Add(data.Key,new List<bool>(data.Value));
					parent.FireBoolListChanged(data.Key,data.Value);
				}
			}
			if(origin.intVars!=null && origin.intVars.Count>0){
				if(intVars==null)
					intVars=new Dictionary<string,List<int>>();
				foreach(KeyValuePair<string,List<int> > data in origin.intVars){
					if(intVars.ContainsKey(data.Key))
						intVars[data.Key]=new List<int>(data.Value);
					else
						intVars.Add(data.Key,new List<int>(data.Value));
					parent.FireIntListChanged(data.Key,data.Value);
				}
			}
			if(origin.floatVars!=null && origin.floatVars.Count>0){
				if(floatVars==null)
					floatVars=new Dictionary<string,List<float>>();
				foreach(KeyValuePair<string,List<float> > data in origin.floatVars){
					if(floatVars.ContainsKey(data.Key))
						floatVars[data.Key]=new List<float>(data.Value);
					else
						floatVars.Add(data.Key,new List<float>(data.Value));
					parent.FireFloatListChanged(data.Key,data.Value);
				}
			}
			if(origin.vector3Vars!=null && origin.vector3Vars.Count>0){
				if(vector3Vars==null)
					vector3Vars=new Dictionary<string,List<Vector3>>();
				foreach(KeyValuePair<string,List<Vector3> > data in origin.vector3Vars){
					if(vector3Vars.ContainsKey(data.Key))
						vector3Vars[data.Key]=new List<Vector3>(data.Value);
					else
						vector3Vars.Add(data.Key,new List<Vector3>(data.Value));
					parent.FireVector3ListChanged(data.Key,data.Value);
				}
			}
		}
		/// <summary>
		/// Replaces the list under key with a copy of origin's list under originKey, since the
		/// list-returning getters on origin always build a new List. When origin has no such key an
		/// empty list is stored, so for All every type dictionary ends up with an entry for key,
		/// even types origin never had.
		/// </summary>
		public void CopyList(string key,VariableRemoveType type,string originKey,VariableListHandler origin){
			// All runs the five SetList calls in turn, each firing its own list event plus
			// FireChanged, so listeners see five pairs of events.
			if(type==VariableRemoveType.All){
				this.SetList(key,origin.GetString(originKey));
				this.SetList(key,origin.GetBool(originKey));
				this.SetList(key,origin.GetInt(originKey));
				this.SetList(key,origin.GetFloat(originKey));
				this.SetList(key,origin.GetVector3(originKey));
			}
			else if(VariableRemoveType.String==type){
				this.SetList(key,origin.GetString(originKey));
			}
			else if(VariableRemoveType.Bool==type){
				this.SetList(key,origin.GetBool(originKey));
			}
			else if(VariableRemoveType.Int==type){
				this.SetList(key,origin.GetInt(originKey));
			}
			else if(VariableRemoveType.Float==type){
				this.SetList(key,origin.GetFloat(originKey));
			}
			else if(VariableRemoveType.Vector3==type){
				this.SetList(key,origin.GetVector3(originKey));
			}
		}
		/// <summary>
		/// Appends to the caller's list rather than replacing it: one message per element, carrying
		/// the key, the element's index and its value. For example, an int list "hp" of [3,7] whose
		/// key passes CheckVariableKey yields two IntVariableList messages, index 0 with 3 and
		/// index 1 with 7. Empty lists add nothing.
		/// </summary>
		public void GetNetworkSync(ref List<KeyValuePair<short,Networking.BaseVariableNetMsg> > messages){
			if(stringVars!=null && stringVars.Count>0){
				foreach(KeyValuePair<string,List<string> > data in stringVars){
					// Keys rejected by the networking filter are skipped with all their elements.
					if(Maki.Networking.CheckVariableKey(data.Key)){
						for(int i=0;i<data.Value.Count;i++)
							messages.Add(new KeyValuePair<short,Networking.BaseVariableNetMsg>(
								Networking.NetMsgType.StringVariableList,
								new Networking.StringVariableListNetMsg(data.Key,i,data.Value[i],false)
							));
					}
				}
			}
			if(boolVars!=null && boolVars.Count>0){
				foreach(KeyValuePair<string,List<bool> > data in boolVars){
					if(Maki.Networking.CheckVariableKey(data.Key)){
						for(int i=0;i<data.Value.Count;i++)
							messages.Add(new KeyValuePair<short,Networking.BaseVariableNetMsg>(
								Networking.NetMsgType.BoolVariableList,
								new Networking.BoolVariableListNetMsg(data.Key,i,data.Value[i],false)
							));
					}
				}
			}
			if(intVars!=null && intVars.Count>0){
				foreach(KeyValuePair<string,List<int> > data in intVars){
					if(Maki.Networking.CheckVariableKey(data.Key)){
						for(int i=0;i<data.Value.Count;i++)
							messages.Add(new KeyValuePair<short,Networking.BaseVariableNetMsg>(
								Networking.NetMsgType.IntVariableList,
								new Networking.IntVariableListNetMsg(data.Key,i,data.Value[i],false)
							));
					}
				}
			}
			if(floatVars!=null && floatVars.Count>0){
				foreach(KeyValuePair<string,List<float> > data in floatVars){
					if(Maki.Networking.CheckVariableKey(data.Key)){
						for(int i=0;i<data.Value.Count;i++)
							messages.Add(new KeyValuePair<short,Networking.BaseVariableNetMsg>(
								Networking.NetMsgType.FloatVariableList,
								new Networking.FloatVariableListNetMsg(data.Key,i,data.Value[i],false)
							));
					}
				}
			}
			if(vector3Vars!=null && vector3Vars.Count>0){
				foreach(KeyValuePair<string,List<Vector3> > data in vector3Vars){
					if(Maki.Networking.CheckVariableKey(data.Key)){
						for(int i=0;i<data.Value.Count;i++)
							messages.Add(new KeyValuePair<short,Networking.BaseVariableNetMsg>(
								Networking.NetMsgType.Vector3VariableList,
								new Networking.Vector3VariableListNetMsg(data.Key,i,data.Value[i],false)
							));
					}
				}
			}
		}
		/// <summary>
		/// Returns 0 both for a missing key and for an existing empty list, so callers cannot tell
		/// these apart by count alone.
		/// </summary>
		public int CountString(string key){
			List<string> values=null;
			if(stringVars!=null && stringVars.TryGetValue(key,out values))
				return values.Count;
			else
				return 0;
		}
		public int CountBool(string key){
			List<bool> values=null;
			if(boolVars!=null && boolVars.TryGetValue(key,out values))
				return values.Count;
			else
				return 0;
		}
		public int CountInt(string key){
			List<int> values=null;
			if(intVars!=null && intVars.TryGetValue(key,out values))
				return values.Count;
			else
				return 0;
		}
		public int CountFloat(string key){
			List<float> values=null;
			if(floatVars!=null && floatVars.TryGetValue(key,out values))
				return values.Count;
			else
				return 0;
		}
		public int CountVector3(string key){
			List<Vector3> values=null;
			if(vector3Vars!=null && vector3Vars.TryGetValue(key,out values))
				return values.Count;
			else
				return 0;
		}
		/// <summary>
		/// Dispatches to one or all typed removals and then fires FireListRemoved followed by
		/// FireChanged once, whatever the type; the events fire even if nothing was removed.
		/// </summary>
		public void Remove(string key,VariableListChangeType changeType,int index,VariableRemoveType type) {
			// With All the same change type and index are applied to every type's list under key,
			// so each list loses the element at that position independently.
			if(type==VariableRemoveType.All){
				RemoveString(key,changeType,index);
				RemoveBool(key,changeType,index);
				RemoveInt(key,changeType,index);
				RemoveFloat(key,changeType,index);
				RemoveVector3(key,changeType,index);
			}
			else if(VariableRemoveType.String==type){
				RemoveString(key,changeType,index);
			}
			else if(VariableRemoveType.Bool==type){
				RemoveBool(key,changeType,index);
			}
			else if(VariableRemoveType.Int==type){
				RemoveInt(key,changeType,index);
			}
			else if(VariableRemoveType.Float==type){
				RemoveFloat(key,changeType,index);
			}
			else if(VariableRemoveType.Vector3==type){
				RemoveVector3(key,changeType,index);
			}
			parent.FireListRemoved(key,changeType,index,type);
			parent.FireChanged();
		}
		/// <summary>
		/// Same dispatch as Remove but only FireChanged is raised, so listeners waiting for the
		/// removal event are not told which element went.
		/// </summary>
		public void RemoveWithoutNotify(string key,VariableListChangeType changeType,int index,VariableRemoveType type) {
			if(type==VariableRemoveType.All){
				RemoveString(key,changeType,index);
				RemoveBool(key,changeType,index);
				RemoveInt(key,changeType,index);
				RemoveFloat(key,changeType,index);
				RemoveVector3(key,changeType,index);
			}
			else if(VariableRemoveType.String==type){
				RemoveString(key,changeType,index);
			}
			else if(VariableRemoveType.Bool==type){
				RemoveBool(key,changeType,index);
			}
			else if(VariableRemoveType.Int==type){
				RemoveInt(key,changeType,index);
			}
			else if(VariableRemoveType.Float==type){
				RemoveFloat(key,changeType,index);
			}
			else if(VariableRemoveType.Vector3==type){
				RemoveVector3(key,changeType,index);
			}
			parent.FireChanged();
		}
		/// <summary>
		/// Shared removal logic. Add means drop the whole key from the dictionary; Random and Last
		/// pick an index from the list's current size; any other change type uses the given index.
		/// An index outside the list is ignored silently, as is a missing key or missing
		/// dictionary.
		/// </summary>
		private void Remove<T>(string key,Dictionary<string,List<T> > data,VariableListChangeType changeType,int index){
			if(data!=null){
				// Add removes the entire list, not one element, so a later count for this key
				// returns 0.
				if(changeType==VariableListChangeType.Add){
					data.Remove(key);
				}
				else {
					List<T> values=null;
					if(data.TryGetValue(key,out values)){
						if(VariableListChangeType.Random==changeType)
							index=UnityWrapper.Range(0,values.Count);
						else if(VariableListChangeType.Last==changeType){
							// Last on a list of 4 elements gives index 3; on an empty list -1 is
							// clamped to 0, which then fails the bounds check, so nothing is
							// removed.
							index=values.Count-1;
							if(index<0)
								index=0;
						}
						if(index>=0 && index<values.Count)
							values.RemoveAt(index);
					}
				}
			}
		}
		public void RemoveString(string key,VariableListChangeType changeType,int index) {
			this.Remove<string>(key,stringVars,changeType,index);
		}
		public void RemoveBool(string key,VariableListChangeType changeType,int index) {
			this.Remove<bool>(key,boolVars,changeType,index);
		}
		public void RemoveInt(string key,VariableListChangeType changeType,int index) {
			this.Remove<int>(key,intVars,changeType,index);
		}
		public void RemoveFloat(string key,VariableListChangeType changeType,int index) {
			this.Remove<float>(key,floatVars,changeType,index);
		}
		public void RemoveVector3(string key,VariableListChangeType changeType,int index) {
			this.Remove<Vector3>(key,vector3Vars,changeType,index);
		}
		/// <summary>
		/// Reads one element, picked by index, at random or as the last one, optionally removing it
		/// after reading. A missing key, missing dictionary or out-of-range index returns the empty
		/// string.
		/// </summary>
		public string GetString(string key,VariableListGetType type,int index,bool remove) {
			if(stringVars!=null){
				List<string> values=null;
				if(stringVars.TryGetValue(key,out values)){
					if(VariableListGetType.Random==type)
						index=UnityWrapper.Range(0,values.Count);
					else if(VariableListGetType.Last==type)
						index=values.Count-1;
					if(index>=0 && index<values.Count){
						string value=values[index];
						// With remove true the read consumes the element, so the next Last read
						// returns the element before it.
						if(remove)
							values.RemoveAt(index);
						return value;
					}
				}
			}
			return "";
		}
		/// <summary>
		/// Same selection and removal rules as GetString, with false as the default for a missing
		/// or out-of-range element.
		/// </summary>
		public bool GetBool(string key,VariableListGetType type,int index,bool remove) {
			if(boolVars!=null){
				List<bool> values=null;
				if(boolVars.TryGetValue(key,out values)){
					if(VariableListGetType.Random==type)
						index=UnityWrapper.Range(0,values.Count);
					else if(VariableListGetType.Last==type)
						index=values.Count-1;
					if(index>=0 && index<values.Count){
						bool value=values[index];
						if(remove)
							values.RemoveAt(index);
						return value;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Same selection and removal rules as GetString; 0 is returned for a missing or
		/// out-of-range element, which is indistinguishable from a stored 0.
		/// </summary>
		public int GetInt(string key,VariableListGetType type,int index,bool remove) {
			if(intVars!=null){
				List<int> values=null;
				if(intVars.TryGetValue(key,out values)){
					if(VariableListGetType.Random==type)
						index=UnityWrapper.Range(0,values.Count);
					else if(VariableListGetType.Last==type)
						index=values.Count-1;
					if(index>=0 && index<values.Count){
						int value=values[index];
						if(remove)
							values.RemoveAt(index);
						return value;
					}
				}
			}
			return 0;
		}
		/// <summary>
		/// Same selection and removal rules as GetString, defaulting to 0.
		/// </summary>
		public float GetFloat(string key,VariableListGetType type,int index,bool remove) {
			if(floatVars!=null){
				List<float> values=null;
				if(floatVars.TryGetValue(key,out values)){
					if(VariableListGetType.Random==type)
						index=UnityWrapper.Range(0,values.Count);
					else if(VariableListGetType.Last==type)
						index=values.Count-1;
					if(index>=0 && index<values.Count){
						float value=values[index];
						if(remove)
							values.RemoveAt(index);
						return value;
					}
				}
			}
			return 0;
		}
		/// <summary>
		/// Same selection and removal rules as GetString, defaulting to Vector3.zero.
		/// </summary>
		public Vector3 GetVector3(string key,VariableListGetType type,int index,bool remove) {
			if(vector3Vars!=null){
				List<Vector3> values=null;
				if(vector3Vars.TryGetValue(key,out values)){
					if(VariableListGetType.Random==type)
						index=UnityWrapper.Range(0,values.Count);
					else if(VariableListGetType.Last==type)
						index=values.Count-1;
					if(index>=0 && index<values.Count){
						Vector3 value=values[index];
						if(remove)
							values.RemoveAt(index);
						return value;
					}
				}
			}
			return Vector3.zero;
		}
		/// <summary>
		/// Always returns a new list: a copy of the stored one, or an empty list for a missing key
		/// or dictionary, so callers can edit the result without touching this handler.
		/// </summary>
		private List<T> Get<T>(string key,Dictionary<string,List<T> > data) {
			List<T> values=null;
			if(data!=null && data.TryGetValue(key,out values))
				return new List<T>(values);
			else
				return new List<T>();
		}
		public List<string> GetString(string key) {
			return this.Get<string>(key,stringVars);
		}
		public List<bool> GetBool(string key) {
			return this.Get<bool>(key,boolVars);
		}
		public List<int> GetInt(string key) {
			return this.Get<int>(key,intVars);
		}
		public List<float> GetFloat(string key) {
			return this.Get<float>(key,floatVars);
		}
		public List<Vector3> GetVector3(string key) {
			return this.Get<Vector3>(key,vector3Vars);
		}
		/// <summary>
		/// Creates the dictionary and an empty list under key when absent and returns the stored
		/// list itself, so writes to the result change the handler directly.
		/// </summary>
		private List<T> GetList<T>(string key,ref Dictionary<string,List<T> > data){
			if(data==null)
				data=new Dictionary<string,List<T> >();
			List<T> values=null;
			if(!data.TryGetValue(key,out values)){
				values=new List<T>();
				data.Add(key,values);
			}
			return values;
		}
		/// <summary>
		/// Overwrites the element at index, or grows the list to fit it. For example, with ["a"]
		/// and index 3 the list becomes ["a","","","b"] for value "b": padding uses the empty
		/// string and only the last slot gets the value. Fires the element event with false as its
		/// last argument, then FireChanged.
		/// </summary>
		public void Set(string key,int index,string value) {
			List<string> values=this.GetList<string>(key,ref stringVars);
			if(index<values.Count)
				values[index]=value;
			else {
				// The loop runs from the current count up to and including index, so index equal
				// to Count simply appends.
				for(int i=values.Count;i<=index;i++) {
					if(i==index)
						values.Add(value);
					else
						values.Add("");
				}
			}
			parent.FireStringListChanged(key,index,value,false);
			parent.FireChanged();
		}
		/// <summary>
		/// Same overwrite-or-pad rule as the string version, padding with false.
		/// </summary>
		public void Set(string key,int index,bool value) {
			List<bool> values=this.GetList<bool>(key,ref boolVars);
			if(index<values.Count)
				values[index]=value;
			else {
				for(int i=values.Count;i<=index;i++) {
					if(i==index)
						values.Add(value);
					else
						values.Add(false);
				}
			}
			parent.FireBoolListChanged(key,index,value,false);
			parent.FireChanged();
		}
		/// <summary>
		/// Same overwrite-or-pad rule, padding with 0; for [5] and index 3 with value 9 the list
		/// becomes [5,0,0,9].
		/// </summary>
		public void Set(string key,int index,int value) {
			List<int> values=this.GetList<int>(key,ref intVars);
			if(index<values.Count)
				values[index]=value;
			else {
				for(int i=values.Count;i<=index;i++) {
					if(i==index)
						values.Add(value);
					else
						values.Add(0);
				}
			}
			parent.FireIntListChanged(key,index,value,false);
			parent.FireChanged();
		}
		/// <summary>
		/// Same overwrite-or-pad rule, padding with 0.0f.
		/// </summary>
		public void Set(string key,int index,float value) {
			List<float> values=this.GetList<float>(key,ref floatVars);
			if(index<values.Count)
				values[index]=value;
			else {
				for(int i=values.Count;i<=index;i++) {
					if(i==index)
						values.Add(value);
					else
						values.Add(0.0f);
				}
			}
			parent.FireFloatListChanged(key,index,value,false);
			parent.FireChanged();
		}
		/// <summary>
		/// Same overwrite-or-pad rule, padding with Vector3.zero.
		/// </summary>
		public void Set(string key,int index,Vector3 value) {
			List<Vector3> values=this.GetList<Vector3>(key,ref vector3Vars);
			if(index<values.Count)
				values[index]=value;
			else {
				for(int i=values.Count;i<=index;i++) {
					if(i==index)
						values.Add(value);
					else
						values.Add(Vector3.zero);
				}
			}
			parent.FireVector3ListChanged(key,index,value,false);
			parent.FireChanged();
		}
		/// <summary>
		/// Writes like Set but only FireChanged is raised. With insert true and index inside the
		/// list, the value is inserted and later elements shift up by one; beyond the end insert
		/// has no effect and the list is padded exactly as in Set.
		/// </summary>
		public void SetWithoutNotify(string key,int index,string value,bool insert) {
			List<string> values=this.GetList<string>(key,ref stringVars);
			if(index<values.Count) {
				if(insert)
					values.Insert(index,value);
				else
					values[index]=value;
			}
			else {
				for(int i=values.Count;i<=index;i++) {
					if(i==index)
						values.Add(value);
					else
						values.Add("");
				}
			}
			parent.FireChanged();
		}
		/// <summary>
		/// Bool variant of the silent write: insert or overwrite inside the list, pad with false
		/// beyond it.
		/// </summary>
		public void SetWithoutNotify(string key,int index,bool value,bool insert) {
			List<bool> values=this.GetList<bool>(key,ref boolVars);
			if(index<values.Count) {
				if(insert)
					values.Insert(index,value);
				else
					values[index]=value;
			}
			else {
				for(int i=values.Count;i<=index;i++) {
					if(i==index)
						values.Add(value);
					else
						values.Add(false);
				}
			}
			parent.FireChanged();
		}
		/// <summary>
		/// Int variant of the silent write: insert or overwrite inside the list, pad with 0 beyond
		/// it.
		/// </summary>
		public void SetWithoutNotify(string key,int index,int value,bool insert) {
			List<int> values=this.GetList<int>(key,ref intVars);
			if(index<values.Count) {
				if(insert)
					values.Insert(index,value);
				else
					values[index]=value;
			}
			else {
				for(int i=values.Count;i<=index;i++) {
					if(i==index)
						values.Add(value);
					else
						values.Add(0);
				}
			}
			parent.FireChanged();
		}
		/// <summary>
		/// Float variant of the silent write: insert or overwrite inside the list, pad with 0.0f
		/// beyond it.
		/// </summary>
		public void SetWithoutNotify(string key,int index,float value,bool insert) {
			List<float> values=this.GetList<float>(key,ref floatVars);
			if(index<values.Count) {
				if(insert)
					values.Insert(index,value);
				else
					values[index]=value;
			}
			else {
				for(int i=values.Count;i<=index;i++) {
					if(i==index)
						values.Add(value);
					else
						values.Add(0.0f);
				}
			}
			parent.FireChanged();
		}
		/// <summary>
		/// Vector3 variant of the silent write: insert or overwrite inside the list, pad with
		/// Vector3.zero beyond it.
		/// </summary>
		public void SetWithoutNotify(string key,int index,Vector3 value,bool insert) {
			List<Vector3> values=this.GetList<Vector3>(key,ref vector3Vars);
			if(index<values.Count) {
				if(insert)
					values.Insert(index,value);
				else
					values[index]=value;
			}
			else {
				for(int i=values.Count;i<=index;i++) {
					if(i==index)
						values.Add(value);
					else
						values.Add(Vector3.zero);
				}
			}
			parent.FireChanged();
		}
		/// <summary>
		/// Stores the given list object itself under key, replacing any previous list, so later
		/// changes the caller makes to that list show up here without events. Fires the whole-list
		/// event and FireChanged.
		/// </summary>
		public void SetList(string key,List<string> values) {
			if(stringVars==null)
				stringVars=new Dictionary<string,List<string> >();
			if(stringVars.ContainsKey(key))
				stringVars[key]=values;
			else
				stringVars.Add(key,values);
			parent.FireStringListChanged(key,values);
			parent.FireChanged();
		}
		/// <summary>
		/// Stores the caller's bool list by reference and fires the whole-list event and
		/// FireChanged.
		/// </summary>
		public void SetList(string key,List<bool> values) {
			if(boolVars==null)
				boolVars=new Dictionary<string,List<bool> >();
			if(boolVars.ContainsKey(key))
				boolVars[key]=values;
			else
				boolVars.Add(key,values);
			parent.FireBoolListChanged(key,values);
			parent.FireChanged();
		}
		/// <summary>
		/// Stores the caller's int list by reference and fires the whole-list event and
		/// FireChanged.
		/// </summary>
		public void SetList(string key,List<int> values) {
			if(intVars==null)
				intVars=new Dictionary<string,List<int> >();
			if(intVars.ContainsKey(key))
				intVars[key]=values;
			else
				intVars.Add(key,values);
			parent.FireIntListChanged(key,values);
			parent.FireChanged();
		}
		/// <summary>
		/// Stores the caller's float list by reference and fires the whole-list event and
		/// FireChanged.
		/// </summary>
		public void SetList(string key,List<float> values) {
			if(floatVars==null)
				floatVars=new Dictionary<string,List<float> >();
			if(floatVars.ContainsKey(key))
				floatVars[key]=values;
			else
				floatVars.Add(key,values);
			parent.FireFloatListChanged(key,values);
			parent.FireChanged();
		}
		/// <summary>
		/// Stores the caller's Vector3 list by reference and fires the whole-list event and
		/// FireChanged.
		/// </summary>
		public void SetList(string key,List<Vector3> values) {
			if(vector3Vars==null)
				vector3Vars=new Dictionary<string,List<Vector3> >();
			if(vector3Vars.ContainsKey(key))
				vector3Vars[key]=values;
			else
				vector3Vars.Add(key,values);
			parent.FireVector3ListChanged(key,values);
			parent.FireChanged();
		}
		/// <summary>
		/// True only when the element at index exists and equals value; unlike the getters there is
		/// no random or last selection, and a missing element is false.
		/// </summary>
		public bool Check(string key,int index,string value) {
			if(stringVars!=null){
				List<string> values=null;
				if(stringVars.TryGetValue(key,out values) && index>=0 && index<values.Count){
					return values[index]==value;
				}
			}
			return false;
		}
		public bool Check(string key,int index,bool value) {
			if(boolVars!=null){
				List<bool> values=null;
				if(boolVars.TryGetValue(key,out values) && index>=0 && index<values.Count){
					return values[index]==value;
				}
			}
			return false;
		}
		public bool Check(string key,int index,int value) {
			if(intVars!=null){
				List<int> values=null;
				if(intVars.TryGetValue(key,out values) && index>=0 && index<values.Count){
					return values[index]==value;
				}
			}
			return false;
		}
		/// <summary>
		/// Uses exact float equality here, whereas Contains for floats uses Mathf.Approximately, so
		/// a value that Contains finds may still fail this check.
		/// </summary>
		public bool Check(string key,int index,float value) {
			if(floatVars!=null){
				List<float> values=null;
				if(floatVars.TryGetValue(key,out values) && index>=0 && index<values.Count){
					return values[index]==value;
				}
			}
			return false;
		}
		/// <summary>
		/// Relies on Unity's Vector3 equality operator, which compares with a small tolerance
		/// rather than exactly.
		/// </summary>
		public bool Check(string key,int index,Vector3 value) {
			if(vector3Vars!=null){
				List<Vector3> values=null;
				if(vector3Vars.TryGetValue(key,out values) && index>=0 && index<values.Count){
					return values[index]==value;
				}
			}
			return false;
		}
		/// <summary>
		/// AxisVector3 is looked up in the Vector3 dictionary, since axis values live inside stored
		/// vectors; any other variable type returns false.
		/// </summary>
		public bool KeyExists(string key,VariableType type) {
			if(type==VariableType.String) {
				return stringVars!=null && stringVars.ContainsKey(key);
			}
			else if(VariableType.Bool==type) {
				return boolVars!=null && boolVars.ContainsKey(key);
			}
			else if(VariableType.Int==type) {
				return intVars!=null && intVars.ContainsKey(key);
			}
			else if(VariableType.Float==type) {
				return floatVars!=null && floatVars.ContainsKey(key);
			}
			else if(VariableType.Vector3==type || VariableType.AxisVector3==type) {
				return vector3Vars!=null && vector3Vars.ContainsKey(key);
			}
			return false;
		}
		public bool KeyExistsString(string key) {
			return stringVars!=null && stringVars.ContainsKey(key);
		}
		public bool KeyExistsBool(string key) {
			return boolVars!=null && boolVars.ContainsKey(key);
		}
		public bool KeyExistsInt(string key) {
			return intVars!=null && intVars.ContainsKey(key);
		}
		public bool KeyExistsFloat(string key) {
			return floatVars!=null && floatVars.ContainsKey(key);
		}
		public bool KeyExistsVector3(string key) {
			return vector3Vars!=null && vector3Vars.ContainsKey(key);
		}
		/// <summary>
		/// Linear search of the whole list using the list's default equality; false for a missing
		/// key.
		/// </summary>
		public bool Contains(string key,string value){
			if(stringVars!=null){
				List<string> values=null;
				if(stringVars.TryGetValue(key,out values)){
					return values.Contains(value);
				}
			}
			return false;
		}
		public bool Contains(string key,bool value){
			if(boolVars!=null){
				List<bool> values=null;
				if(boolVars.TryGetValue(key,out values)){
					return values.Contains(value);
				}
			}
			return false;
		}
		public bool Contains(string key,int value){
			if(intVars!=null){
				List<int> values=null;
				if(intVars.TryGetValue(key,out values)){
					return values.Contains(value);
				}
			}
			return false;
		}
		/// <summary>
		/// Compares with Mathf.Approximately so tiny rounding differences still count as a match.
		/// </summary>
		public bool Contains(string key,float value){
			if(floatVars!=null){
				List<float> values=null;
				if(floatVars.TryGetValue(key,out values)){
					for(int i=0;i<values.Count;i++) {
						if(Mathf.Approximately(values[i],value))
							return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Uses Unity's tolerant Vector3 equality for each element, stopping at the first match.
		/// </summary>
		public bool Contains(string key,Vector3 value){
			if(vector3Vars!=null){ 
				List<Vector3> values=null;
				if(vector3Vars.TryGetValue(key,out values)){
					for(int i=0;i<values.Count;i++) {
						if(values[i]==value)
							return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Searches only one component of each stored vector, comparing it approximately; an axis
		/// other than X, Y or Z never matches.
		/// </summary>
		public bool Contains(string key,AxisType axisType,float value) {
			if(vector3Vars!=null){ 
				List<Vector3> values=null;
				if(vector3Vars.TryGetValue(key,out values)){
					if(axisType==AxisType.X){
						for(int i=0;i<values.Count;i++) {
							if(Mathf.Approximately(values[i].x,value))
								return true;
						}
					}
					else if(AxisType.Y==axisType) {
						for(int i=0;i<values.Count;i++) {
							if(Mathf.Approximately(values[i].y,value))
								return true;
						}
					}
					else if(AxisType.Z==axisType) {
						for(int i=0;i<values.Count;i++) {
							if(Mathf.Approximately(values[i].z,value))
								return true;
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Reorders the stored list in place. The sorter's flag is false for Ascending and true for
		/// Descending; Reverse flips the order and Random shuffles. Any other sort type leaves the
		/// order unchanged, but the list event and FireChanged still fire whenever the key exists.
		/// </summary>
		public void SortString(string key,ListSortType sortType) {
			if(stringVars!=null){
				List<string> values=null;
				if(stringVars.TryGetValue(key,out values)){
					if(sortType==ListSortType.Ascending)
						values.Sort(new StringVariableListSorter(false));
					else if(ListSortType.Descending==sortType)
						values.Sort(new StringVariableListSorter(true));
					else if(ListSortType.Reverse==sortType)
						values.Reverse();
					else if(ListSortType.Random==sortType){
						// Passed by ref, so if the shuffle replaces the list object the new one
						// would be in the local only; the event below sends whatever values refers
						// to afterwards.
						ArrayHelper.Shuffle<string>(ref values);
					}
					parent.FireStringListChanged(key,values);
					parent.FireChanged();
				}
			}
		}
		/// <summary>
		/// Same in-place ordering and notification rules as SortString, using the bool sorter.
		/// </summary>
		public void SortBool(string key,ListSortType sortType) {
			if(boolVars!=null){ 
				List<bool> values=null;
				if(boolVars.TryGetValue(key,out values)){
					if(sortType==ListSortType.Ascending)
						values.Sort(new BoolVariableListSorter(false));
					else if(ListSortType.Descending==sortType)
						values.Sort(new BoolVariableListSorter(true));
					else if(ListSortType.Reverse==sortType)
						values.Reverse();
					else if(ListSortType.Random==sortType){
						ArrayHelper.Shuffle<bool>(ref values);
					}
					parent.FireBoolListChanged(key,values);
					parent.FireChanged();
				}
			}
		}
		/// <summary>
		/// Same in-place ordering and notification rules as SortString, using the int sorter.
		/// </summary>
		public void SortInt(string key,ListSortType sortType) {
			if(intVars!=null){ 
				List<int> values=null;
				if(intVars.TryGetValue(key,out values)){
					if(sortType==ListSortType.Ascending)
						values.Sort(new IntVariableListSorter(false));
					else if(ListSortType.Descending==sortType)
						values.Sort(new IntVariableListSorter(true));
					else if(ListSortType.Reverse==sortType)
						values.Reverse();
					else if(ListSortType.Random==sortType){
						ArrayHelper.Shuffle<int>(ref values);
					}
					parent.FireIntListChanged(key,values);
					parent.FireChanged();
				}
			}
		}
		/// <summary>
		/// Same in-place ordering and notification rules as SortString, using the float sorter.
		/// </summary>
		public void SortFloat(string key,ListSortType sortType) {
			if(floatVars!=null){ 
				List<float> values=null;
				if(floatVars.TryGetValue(key,out values)){
					if(sortType==ListSortType.Ascending)
						values.Sort(new FloatVariableListSorter(false));
					else if(ListSortType.Descending==sortType)
						values.Sort(new FloatVariableListSorter(true));
					else if(ListSortType.Reverse==sortType)
						values.Reverse();
					else if(ListSortType.Random==sortType){
						ArrayHelper.Shuffle<float>(ref values);
					}
					parent.FireFloatListChanged(key,values);
					parent.FireChanged();
				}
			}
		}
		/// <summary>
		/// Same as the other sorts, with vector3SortType passed to the sorter to choose how vectors
		/// are compared.
		/// </summary>
		public void SortVector3(string key,ListSortType sortType,Vector3ListSortType vector3SortType) {
			if(vector3Vars!=null){ 
				List<Vector3> values=null;
				if(vector3Vars.TryGetValue(key,out values)){
					if(sortType==ListSortType.Ascending)
						values.Sort(new Vector3VariableListSorter(false,vector3SortType));
					else if(ListSortType.Descending==sortType)
						values.Sort(new Vector3VariableListSorter(true,vector3SortType));
					else if(ListSortType.Reverse==sortType)
						values.Reverse();
					else if(ListSortType.Random==sortType){
						ArrayHelper.Shuffle<Vector3>(ref values);
					}
					parent.FireVector3ListChanged(key,values);
					parent.FireChanged();
				}
			}
		}
		/// <summary>
		/// Resolves the target index from the change type, reads the current value there (the empty
		/// string when out of range), applies the operator with value and value2, then either
		/// inserts the result or writes it through Set. For example, with ["a","b"] and Last the
		/// index is 1, so the operator works on "b".
		/// </summary>
		public void ChangeString(string key,VariableListChangeType changeType,int index,string value,StringOperator op,string value2){
			if(changeType==VariableListChangeType.Add){
				// Add points at one past the end, so the read below yields the default and Set
				// appends the result.
				index=CountString(key);
			}
			else if(VariableListChangeType.Random==changeType){
				// On an empty list the random index is drawn over 0 to 0, and the chosen slot is
				// then written through Set.
				index=UnityWrapper.Range(0,CountString(key));
			}
			else if(VariableListChangeType.Last==changeType){
				// Last on an empty list clamps to 0, so the change writes a new first element
				// instead of being dropped.
				index=CountString(key)-1;
				if(index<0)
					index=0;
			}
			// Only a negative caller-given index for Index or Insert is rejected here; large
			// indexes fall through to Set, which pads.
			if(index>=0){
				string temp=GetString(key,VariableListGetType.Index,index,false);
				ValueHelper.UseOperator(ref temp,value,op,value2);
				// Insert only takes effect inside the list; at or beyond the end it falls back to
				// Set, which appends or pads. The insert path fires the element event with true
				// where Set passes false.
				if(VariableListChangeType.Insert==changeType && index<CountString(key)){
					// Indexing the dictionary directly is fine here because index is less than a
					// non-zero count, which proves both the dictionary and key exist.
					this.stringVars[key].Insert(index,temp);
					parent.FireStringListChanged(key,index,temp,true);
					parent.FireChanged();
				}
				else {
					Set(key,index,temp);
				}
			}
		}
		/// <summary>
		/// With remove true the element is taken out of the list before the comparison, so the
		/// check itself consumes the value whether it passes or not.
		/// </summary>
		public bool CheckString(string key,VariableListGetType getType,int index,bool remove,string value,StringValueCheck type){
			return ValueHelper.CheckValue(GetString(key,getType,index,remove),value,type);
		}
		/// <summary>
		/// Same index resolution as ChangeString, but the given value is stored as is, with no
		/// operator and no read of the old value.
		/// </summary>
		public void ChangeBool(string key,VariableListChangeType changeType,int index,bool value){
			if(changeType==VariableListChangeType.Add){
				index=CountBool(key);
			}
			else if(VariableListChangeType.Random==changeType){
				index=UnityWrapper.Range(0,CountBool(key));
			}
			else if(VariableListChangeType.Last==changeType){
				index=CountBool(key)-1;
				if(index<0)
					index=0;
			}
			if(index>=0){
				if(VariableListChangeType.Insert==changeType && index<CountBool(key)){
					this.boolVars[key].Insert(index,value);
					parent.FireBoolListChanged(key,index,value,true);
					parent.FireChanged();
				}
				else {
					Set(key,index,value);
				}
			}
		}
		/// <summary>
		/// Same index resolution as ChangeString; the current value, or 0 when out of range, is
		/// combined with value through the float operator before being inserted or set.
		/// </summary>
		public void ChangeInt(string key,VariableListChangeType changeType,int index,int value,FloatOperator op){
			if(changeType==VariableListChangeType.Add){
				index=CountInt(key);
			}
			else if(VariableListChangeType.Random==changeType){
				index=UnityWrapper.Range(0,CountInt(key));
			}
			else if(VariableListChangeType.Last==changeType){
				index=CountInt(key)-1;
				if(index<0)
					index=0;
			}
			if(index>=0){
				int temp=GetInt(key,VariableListGetType.Index,index,false);
				ValueHelper.UseOperator(ref temp,value,op);
				if(VariableListChangeType.Insert==changeType && index<CountInt(key)){
					this.intVars[key].Insert(index,temp);
					parent.FireIntListChanged(key,index,temp,true);
					parent.FireChanged();
				}
				else {
					Set(key,index,temp);
				}
			}
		}
		/// <summary>
		/// The fetched element, or 0 when missing, is compared against value and value2 under the
		/// check type; remove consumes the element first.
		/// </summary>
		public bool CheckInt(string key,VariableListGetType getType,int index,bool remove,int value,int value2,ValueCheckType type){
			return ValueHelper.CheckValue(GetInt(key,getType,index,remove),value,value2,type);
		}
		/// <summary>
		/// Same index resolution and operator flow as ChangeInt, starting from 0 when the element
		/// is out of range.
		/// </summary>
		public void ChangeFloat(string key,VariableListChangeType changeType,int index,float value,FloatOperator op){
			if(changeType==VariableListChangeType.Add){
				index=CountFloat(key);
			}
			else if(VariableListChangeType.Random==changeType){
				index=UnityWrapper.Range(0,CountFloat(key));
			}
			else if(VariableListChangeType.Last==changeType){
				index=CountFloat(key)-1;
				if(index<0)
					index=0;
			}
			if(index>=0){
				float temp=GetFloat(key,VariableListGetType.Index,index,false);
				ValueHelper.UseOperator(ref temp,value,op);
				if(VariableListChangeType.Insert==changeType && index<CountFloat(key)){
					this.floatVars[key].Insert(index,temp);
					parent.FireFloatListChanged(key,index,temp,true);
					parent.FireChanged();
				}
				else {
					Set(key,index,temp);
				}
			}
		}
		/// <summary>
		/// Same as CheckInt for floats, with remove consuming the element before comparison.
		/// </summary>
		public bool CheckFloat(string key,VariableListGetType getType,int index,bool remove,float value,float value2,ValueCheckType type){
			return ValueHelper.CheckValue(GetFloat(key,getType,index,remove),value,value2,type);
		}
		/// <summary>
		/// Same index resolution as the other changes; the operator is applied to the current
		/// vector (or Vector3.zero), then the result is optionally normalized before being inserted
		/// or set.
		/// </summary>
		public void ChangeVector3(string key,VariableListChangeType changeType,int index,Vector3 value,Vector3Operator op,bool normalize){
			if(changeType==VariableListChangeType.Add){
				index=CountVector3(key);
			}
			else if(VariableListChangeType.Random==changeType){
				index=UnityWrapper.Range(0,CountVector3(key));
			}
			else if(VariableListChangeType.Last==changeType){
				index=CountVector3(key)-1;
				if(index<0)
					index=0;
			}
			if(index>=0){
				Vector3 temp=GetVector3(key,VariableListGetType.Index,index,false);
				VectorHelper.UseOperator(ref temp,value,op);
				// Normalization happens after the operator, so the stored vector keeps only the
				// direction of the combined result.
				if(normalize)
					temp.Normalize();
				if(VariableListChangeType.Insert==changeType && index<CountVector3(key)){
					this.vector3Vars[key].Insert(index,temp);
					parent.FireVector3ListChanged(key,index,temp,true);
					parent.FireChanged();
				}
				else {
					Set(key,index,temp);
				}
			}
		}
		/// <summary>
		/// Compares the distance between the stored vector and value, not the vectors themselves,
		/// against distance and distance2; a missing element is read as Vector3.zero, so it is
		/// measured from the origin.
		/// </summary>
		public bool CheckVector3(string key,VariableListGetType getType,int index,bool remove,Vector3 value,float distance,float distance2,ValueCheckType type){
			return ValueHelper.CheckValue(Vector3.Distance(GetVector3(key,getType,index,remove),value),distance,distance2,type);
		}
		/// <summary>
		/// Changes a single component of the vector at the resolved index, leaving the other two as
		/// they were, or zero when the element did not exist.
		/// </summary>
		public void ChangeAxisVector3(AxisType axis,string key,VariableListChangeType changeType,int index,float value,FloatOperator op){
			if(changeType==VariableListChangeType.Add){
				index=CountVector3(key);
			}
			else if(VariableListChangeType.Random==changeType){
				index=UnityWrapper.Range(0,CountVector3(key));
			}
			else if(VariableListChangeType.Last==changeType){
				index=CountVector3(key)-1;
				if(index<0)
					index=0;
			}
			if(index>=0){
				Vector3 temp=GetVector3(key,VariableListGetType.Index,index,false);
				if(axis==AxisType.X) {
					ValueHelper.UseOperator(ref temp.x,value,op);
				}
				else if(AxisType.Y==axis) {
					ValueHelper.UseOperator(ref temp.y,value,op);
				}
				else if(AxisType.Z==axis) {
					ValueHelper.UseOperator(ref temp.z,value,op);
				}
				// As with the other changes, inserting only happens inside the list; otherwise Set
				// appends or pads with Vector3.zero.
				if(VariableListChangeType.Insert==changeType && index<CountVector3(key)){
					this.vector3Vars[key].Insert(index,temp);
					parent.FireVector3ListChanged(key,index,temp,true);
					parent.FireChanged();
				}
				else {
					Set(key,index,temp);
				}
			}
		}
		/// <summary>
		/// Reads the chosen component and compares it against value and value2. For an axis other
		/// than X, Y or Z no element is read, so remove has no effect and the result is false.
		/// </summary>
		public bool CheckAxisVector3(AxisType axis,string key,VariableListGetType getType,int index,bool remove,float value,float value2,ValueCheckType type){
			if(axis==AxisType.X) {
				return ValueHelper.CheckValue(GetVector3(key,getType,index,remove).x,value,value2,type);
			}
			else if(AxisType.Y==axis) {
				return ValueHelper.CheckValue(GetVector3(key,getType,index,remove).y,value,value2,type);
			}
			else if(AxisType.Z==axis) {
				return ValueHelper.CheckValue(GetVector3(key,getType,index,remove).z,value,value2,type);
			}
			return false;
		}
		/// <summary>
		/// Returns a copy of the key set, so the caller can change this handler while iterating the
		/// result.
		/// </summary>
		public List<string> GetStringKeys() {
			if(stringVars!=null){
				return new List<string>(stringVars.Keys);
			}
			else {
				return new List<string>();
			}
		}
		public List<string> GetBoolKeys() {
			if(boolVars!=null){
				return new List<string>(boolVars.Keys);
			}
			else {
				return new List<string>();
			}
		}
		public List<string> GetIntKeys() {
			if(intVars!=null){
				return new List<string>(intVars.Keys);
			}
			else {
				return new List<string>();
			}
		}
		public List<string> GetFloatKeys() {
			if(floatVars!=null){
				return new List<string>(floatVars.Keys);
			}
			else {
				return new List<string>();
			}
		}
		public List<string> GetVector3Keys() {
			if(vector3Vars!=null){
				return new List<string>(vector3Vars.Keys);
			}
			else {
				return new List<string>();
			}
		}
		/// <summary>
		/// Writes one DataObject per key, with the key under "key" and the list as an array under
		/// "value"; no keys are filtered.
		/// </summary>
		private static DataObject[] ToDataObject<T>(Dictionary<string,List<T> > vars) {
			DataObject[] list=new DataObject[vars.Count];
			int index=0;
			foreach(KeyValuePair<string,List<T> > data in vars) {
				list[index]=new DataObject();
				list[index].Set("key",data.Key);
				list[index].Set("value",data.Value.ToArray());
				index++;
			}
			return list;
		}
		/// <summary>
		/// Same layout as ToDataObject but keeps only keys that the save-game menu allows, so the
		/// result can be shorter than the dictionary.
		/// </summary>
		private static DataObject[] ToDataObjectCheckKey<T>(Dictionary<string,List<T> > vars) {
			List<DataObject> list=new List<DataObject>();
			foreach(KeyValuePair<string,List<T> > data in vars) {
				if(Maki.SaveGameMenu.CanSaveVariable(data.Key)){
					DataObject obj=new DataObject();
					obj.Set("key",data.Key);
					obj.Set("value",data.Value.ToArray());
					list.Add(obj);
				}
			}
			return list.ToArray();
		}
		/// <summary>
		/// Builds the save object from the save-game menu's selector: None saves nothing and
		/// returns an empty object, All with an empty variable list saves every key, and any other
		/// setting filters keys through CanSaveVariable. Empty or missing dictionaries are left out
		/// entirely.
		/// </summary>
		public DataObject SaveGame(){
			DataObject data=new DataObject();
			if(Selector.None!=Maki.SaveGameMenu.variableSelector){
				if(Selector.All==Maki.SaveGameMenu.variableSelector && Maki.SaveGameMenu.variableList.Length==0){
					if(stringVars!=null && stringVars.Count>0){
						data.Set("stringVars",ToDataObject<string>(this.stringVars));
					}
					if(boolVars!=null && boolVars.Count>0){
						data.Set("boolVars",ToDataObject<bool>(this.boolVars));
					}
					if(intVars!=null && intVars.Count>0){
						data.Set("intVars",ToDataObject<int>(this.intVars));
					}
					if(floatVars!=null && floatVars.Count>0){
						data.Set("floatVars",ToDataObject<float>(this.floatVars));
					}
					// Vector3 lists are written through ArrayHelper.ToArray, and LoadGame reads
					// them back as float arrays through GetVector3Array, so the two helpers must
					// stay paired.
					if(vector3Vars!=null && vector3Vars.Count>0){
						DataObject[] list=new DataObject[vector3Vars.Count];
						int index=0;
						foreach(KeyValuePair<string,List<Vector3> > item in vector3Vars) {
							list[index]=new DataObject();
							list[index].Set("key",item.Key);
							list[index].Set("value",ArrayHelper.ToArray(item.Value.ToArray()));
							index++;
						}
						data.Set("vector3Vars",list);
					}
				}
				else {
					if(stringVars!=null && stringVars.Count>0){
						data.Set("stringVars",ToDataObjectCheckKey<string>(this.stringVars));
					}
					if(boolVars!=null && boolVars.Count>0){
						data.Set("boolVars",ToDataObjectCheckKey<bool>(this.boolVars));
					}
					if(intVars!=null && intVars.Count>0){
						data.Set("intVars",ToDataObjectCheckKey<int>(this.intVars));
					}
					if(floatVars!=null && floatVars.Count>0){
						data.Set("floatVars",ToDataObjectCheckKey<float>(this.floatVars));
					}
					// Filtered Vector3 branch; it can still write an empty array when no key
					// passes the filter.
					if(vector3Vars!=null && vector3Vars.Count>0){
						List<DataObject> list=new List<DataObject>();
						foreach(KeyValuePair<string,List<Vector3> > item in vector3Vars) {
							if(Maki.SaveGameMenu.CanSaveVariable(item.Key)){
								DataObject obj=new DataObject();
								obj.Set("key",item.Key);
								obj.Set("value",ArrayHelper.ToArray(item.Value.ToArray()));
								list.Add(obj);
							}
						}
						data.Set("vector3Vars",list.ToArray());
					}
				}
			}
			return data;
		}
		/// <summary>
		/// Rebuilds each list from a saved key and value pair. Dictionary.Add throws on a key that
		/// appears twice, so the saved data must hold each key once per type.
		/// </summary>
		private static void FromDataObject<T>(Dictionary<string,List<T> > vars,DataObject[] data) {
			for(int i=0;i<data.Length;i++){
				string key="";
				T[] values=null;
				data[i].Get<string>("key",ref key);
				data[i].Get<T>("value",out values);
				vars.Add(key,new List<T>(values));
			}
		}
		/// <summary>
		/// Clears all lists before reading, so loading replaces the current state rather than
		/// merging. Nothing is read when data is null or the save-game selector is None. For each
		/// type, an array of per-key objects is preferred; when that array is absent, the typed
		/// array data stored on the object is used instead.
		/// </summary>
		public void LoadGame(DataObject data){
			Clear();
			if(data!=null) {
				if(Selector.None!=Maki.SaveGameMenu.variableSelector){
					DataObject[] files=data.GetFileArray("stringVars");
					// A present but empty array means the type had no saved keys, and the fallback
					// below is deliberately skipped.
					if(files!=null) {
						if(files.Length>0) {
							if(stringVars==null)
								stringVars=new Dictionary<string,List<string> >();
							FromDataObject<string>(this.stringVars,files);
						}
					}
					else {
						// Fallback read of string arrays keyed by name straight from the save
						// object.
						Dictionary<string,string[] > vars=data.GetArrayData<string>(typeof(string));
						if(vars!=null && vars.Count>0) {
							if(stringVars==null)
								stringVars=new Dictionary<string,List<string> >();
							foreach(KeyValuePair<string,string[] > d in vars) {
								stringVars.Add(d.Key,new List<string>(d.Value));
							}
						}
					}
					// Same two-way read for bools: per-key objects first, typed array data
					// otherwise.
					files=data.GetFileArray("boolVars");
					if(files!=null) {
						if(files.Length>0) {
							if(boolVars==null)
								boolVars=new Dictionary<string,List<bool> >();
							FromDataObject<bool>(this.boolVars,files);
						}
					}
					else {
						Dictionary<string,bool[] > vars=data.GetArrayData<bool>(typeof(bool));
						if(vars!=null && vars.Count>0) {
							if(boolVars==null)
								boolVars=new Dictionary<string,List<bool> >();
							foreach(KeyValuePair<string,bool[] > d in vars) {
								boolVars.Add(d.Key,new List<bool>(d.Value));
							}
						}
					}
					// Same two-way read for ints.
					files=data.GetFileArray("intVars");
					if(files!=null) {
						if(files.Length>0) {
							if(intVars==null)
								intVars=new Dictionary<string,List<int> >();
							FromDataObject<int>(this.intVars,files);
						}
					}
					else {
						Dictionary<string,int[] > vars=data.GetArrayData<int>(typeof(int));
						if(vars!=null && vars.Count>0) {
							if(intVars==null)
								intVars=new Dictionary<string,List<int> >();
							foreach(KeyValuePair<string,int[] > d in vars) {
								intVars.Add(d.Key,new List<int>(d.Value));
							}
						}
					}
					// Same two-way read for floats.
					files=data.GetFileArray("floatVars");
					if(files!=null) {
						if(files.Length>0) {
							if(floatVars==null)
								floatVars=new Dictionary<string,List<float> >();
							FromDataObject<float>(this.floatVars,files);
						}
					}
					else {
						Dictionary<string,float[] > vars=data.GetArrayData<float>(typeof(float));
						if(vars!=null && vars.Count>0) {
							if(floatVars==null)
								floatVars=new Dictionary<string,List<float> >();
							foreach(KeyValuePair<string,float[] > d in vars) {
								floatVars.Add(d.Key,new List<float>(d.Value));
							}
						}
					}
					// Vector3 lists come back as float arrays and are rebuilt into vectors through
					// ArrayHelper.GetVector3Array.
					files=data.GetFileArray("vector3Vars");
					if(files!=null) {
						if(files.Length>0) {
							if(vector3Vars==null)
								vector3Vars=new Dictionary<string,List<Vector3> >();
							for(int i=0;i<files.Length;i++) {
								string key="";
								float[] values=null;
								files[i].Get("key",ref key);
								files[i].Get("value",out values);
								vector3Vars.Add(key,new List<Vector3>(ArrayHelper.GetVector3Array(values)));
							}
						}
					}
					else {
						// The Vector3 fallback reads its float arrays from a nested "vector3Vars"
						// object rather than from data itself.
						DataObject file=data.GetFile("vector3Vars");
						if(file!=null) {
							Dictionary<string,float[] > vars=file.GetArrayData<float>(typeof(float));
							if(vars!=null && vars.Count>0) {
								if(vector3Vars==null)
									vector3Vars=new Dictionary<string,List<Vector3> >();
								foreach(KeyValuePair<string,float[] > d in vars) {
									vector3Vars.Add(d.Key,new List<Vector3>(ArrayHelper.GetVector3Array(d.Value)));
								}
							}
						}
					}
				}
			}
		}
	}
}
