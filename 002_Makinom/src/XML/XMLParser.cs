/*
 * Reads the XML form of a data object (described at the top of DataObject.cs) back into a
 * DataObject. Assets named in the data are found through the given look up, or through
 * Resources when it is null or doesn't know them. Unknown elements and comments are skipped;
 * text that isn't XML gives an empty data object and a warning.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;
using Makinom;

namespace Makinom.XML
{
	/// <summary>
	/// Holds the XML text and the asset look up given to the constructor. Each call to Parse reads
	/// the text again and builds a new DataObject.
	/// </summary>
	public class XMLParser
	{
		private string xml;

		/// <summary>
		/// May be null. It is passed as it is to every AssetReference this parser creates.
		/// </summary>
		private AssetLookUp lookUp;

		public XMLParser(string xml, AssetLookUp lookUp)
		{
			this.xml = xml;
			this.lookUp = lookUp;
		}

		/// <summary>
		/// The data object of the XML text's root element.
		/// </summary>
		public DataObject Parse()
		{
			DataObject data = new DataObject();
			// Null or empty text returns the empty data object with no warning.
			if(!string.IsNullOrEmpty(this.xml))
			{
				try
				{
					XmlReaderSettings settings = new XmlReaderSettings();
					// A document with a DOCTYPE throws XmlException here. The catch below turns
					// that into a warning and an empty result.
					settings.DtdProcessing = DtdProcessing.Prohibit;
					settings.IgnoreComments = true;
					settings.IgnoreProcessingInstructions = true;
					using(XmlReader reader = XmlReader.Create(new StringReader(this.xml), settings))
					{
						// PreserveWhitespace keeps whitespace-only text. Without it, <string
						// name="a">   </string> would read as "" instead of three spaces.
						XDocument document = XDocument.Load(reader, LoadOptions.PreserveWhitespace);
						if(document.Root != null)
						{
							this.ReadContent(document.Root, data);
						}
					}
				}
				catch(Exception ex)
				{
					// Covers malformed XML, a number that can't be parsed, and a number out of
					// range. All three return a fresh empty DataObject, so values already read are
					// dropped. Any other exception is rethrown.
					if(ex is XmlException || ex is FormatException || ex is OverflowException)
					{
						Debug.LogWarning("Data couldn't be read: " + ex.Message);
						return new DataObject();
					}
					throw;
				}
			}
			return data;
		}

		/// <summary>
		/// The "name" attribute wins over "name64". With neither, the result is null and
		/// ReadContent skips the element.
		/// </summary>
		private static string GetKey(XElement element)
		{
			XAttribute name = element.Attribute("name");
			if(name != null)
			{
				return name.Value;
			}
			XAttribute name64 = element.Attribute("name64");
			if(name64 != null)
			{
				return DataObject.FromBase64(name64.Value);
			}
			return null;
		}

		private static bool IsNull(XElement element)
		{
			XAttribute isNull = element.Attribute("null");
			return isNull != null && IsTrue(isNull.Value);
		}

		/// <summary>
		/// The text is trimmed first. Only "1" or "true" in any case counts as true, so " TRUE " is
		/// true, while "yes" and "0" are false.
		/// </summary>
		private static bool IsTrue(string text)
		{
			text = text.Trim();
			return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
		}

		private static string ReadString(XElement element)
		{
			if(IsNull(element))
			{
				return null;
			}
			XAttribute encoding = element.Attribute("encoding");
			// Any encoding other than "base64" is ignored, and the text is taken as it is.
			if(encoding != null && encoding.Value == "base64")
			{
				return DataObject.FromBase64(element.Value);
			}
			return element.Value;
		}

		private static float ReadFloat(string text)
		{
			// Uses the invariant culture, so "1.5" parses on every system but "1,5" throws
			// FormatException. Exponents such as "1e3" are allowed.
			return float.Parse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		private static int ReadInt(string text)
		{
			// Signs and surrounding whitespace are allowed. "3.0" throws FormatException, and
			// "3000000000" throws OverflowException; both are handled by Parse's catch.
			return int.Parse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The values of a number or bool array: its child elements' texts, else its own text
		/// split at white space.
		/// </summary>
		private static List<string> ReadItems(XElement element)
		{
			List<string> items = new List<string>();
			bool hasChildren = false;
			// Child elements take precedence, and text between them is ignored. A child's null or
			// encoding attributes are not read, because only its Value is taken.
			foreach(XElement child in element.Elements())
			{
				hasChildren = true;
				items.Add(child.Value);
			}
			// Example: <intArray name="a">1 2\n3</intArray> gives "1", "2", "3". An element that
			// is empty gives an empty list, so the array has length 0, not null.
			if(!hasChildren)
			{
				string[] parts = element.Value.Split(new char[] { ' ', '\t', '\n', '\r' },
					StringSplitOptions.RemoveEmptyEntries);
				items.AddRange(parts);
			}
			return items;
		}

		private DataObject.AssetReference ReadAsset(XElement element)
		{
			if(IsNull(element))
			{
				return null;
			}
			XAttribute type = element.Attribute("type");
			// ReadString can't return null here, because the null case returned above, so Trim is
			// safe. A missing type attribute passes a null type.
			return new DataObject.AssetReference(ReadString(element).Trim(),
				type != null ? type.Value : null, this.lookUp);
		}

		private DataObject ReadData(XElement element)
		{
			if(IsNull(element))
			{
				// A null data element stores null under its key. Null bool, int and float elements
				// store nothing.
				return null;
			}
			DataObject data = new DataObject();
			this.ReadContent(element, data);
			return data;
		}

		private void ReadContent(XElement parent, DataObject data)
		{
			foreach(XElement element in parent.Elements())
			{
				string key = GetKey(element);
				if(key == null)
				{
					// Elements without a key are skipped along with all their children.
					continue;
				}
				bool isNull = IsNull(element);
				// Only the local name is matched, so XML namespaces don't matter. Unknown names
				// match no case and are ignored.
				switch(element.Name.LocalName)
				{
					case "bool":
						// Scalars have no null value, so a null bool, int or float leaves the key
						// unset.
						if(!isNull)
						{
							data.Set<bool>(key, IsTrue(element.Value));
						}
						break;
					case "int":
						if(!isNull)
						{
							data.Set<int>(key, ReadInt(element.Value));
						}
						break;
					case "float":
						if(!isNull)
						{
							data.Set<float>(key, ReadFloat(element.Value));
						}
						break;
					case "string":
						data.Set<string>(key, ReadString(element));
						break;
					case "data":
						data.Set<DataObject>(key, this.ReadData(element));
						break;
					case "asset":
						data.SetAssetReference(key, this.ReadAsset(element));
						break;
					case "boolArray":
						if(isNull)
						{
							// The cast selects Set's array overload for a null value.
							data.Set<bool>(key, (bool[])null);
						}
						else
						{
							List<string> items = ReadItems(element);
							bool[] array = new bool[items.Count];
							for(int i = 0; i < array.Length; i++)
							{
								array[i] = IsTrue(items[i]);
							}
							data.Set<bool>(key, array);
						}
						break;
					case "intArray":
						if(isNull)
						{
							data.Set<int>(key, (int[])null);
						}
						else
						{
							List<string> items = ReadItems(element);
							int[] array = new int[items.Count];
							for(int i = 0; i < array.Length; i++)
							{
								array[i] = ReadInt(items[i]);
							}
							data.Set<int>(key, array);
						}
						break;
					case "floatArray":
						if(isNull)
						{
							data.Set<float>(key, (float[])null);
						}
						else
						{
							List<string> items = ReadItems(element);
							float[] array = new float[items.Count];
							for(int i = 0; i < array.Length; i++)
							{
								array[i] = ReadFloat(items[i]);
							}
							data.Set<float>(key, array);
						}
						break;
					case "stringArray":
						if(isNull)
						{
							data.Set<string>(key, (string[])null);
						}
						else
						{
							List<string> items = new List<string>();
							// Child element names are not checked. Each child can be null or
							// base64-encoded on its own, and children need no key.
							foreach(XElement child in element.Elements())
							{
								items.Add(ReadString(child));
							}
							data.Set<string>(key, items.ToArray());
						}
						break;
					case "dataArray":
						if(isNull)
						{
							data.Set<DataObject>(key, (DataObject[])null);
						}
						else
						{
							List<DataObject> items = new List<DataObject>();
							foreach(XElement child in element.Elements())
							{
								items.Add(this.ReadData(child));
							}
							data.Set<DataObject>(key, items.ToArray());
						}
						break;
					case "assetArray":
						if(isNull)
						{
							data.SetAssetReferenceArray(key, null);
						}
						else
						{
							List<DataObject.AssetReference> items = new List<DataObject.AssetReference>();
							foreach(XElement child in element.Elements())
							{
								items.Add(this.ReadAsset(child));
							}
							data.SetAssetReferenceArray(key, items.ToArray());
						}
						break;
				}
			}
		}
	}
}
