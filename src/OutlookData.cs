/*
 * Holds costume part definitions in a ScriptableObject loaded from Resources: editable source
 * lists of upper, lower, accessory and effect parts, accessory placement mappings, and a flattened
 * partsDatas array that Commit rebuilds from them. Lookups such as groupIndex, GetSamplePart and
 * OutlookMapping.partsAccessorie go through the cached GetData instance, not the instance they are
 * called on. Several lookups add or change data when nothing matches, so reading can alter the
 * asset. Discount and hot flags come from Game.runtimeData at runtime.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

 
public class OutlookData : ScriptableObject
{
	/// <summary>
	/// Cache filled by GetData.
	/// </summary>
	static OutlookData _outlookData;
	
	/// <summary>
	/// Produced by Commit; editing the source arrays without calling Commit leaves it stale.
	/// </summary>
	public PartsData[] partsDatas = { };
	public PartsBasic[] upperParts = { };
	public PartsBasic[] lowerParts = { };
	public PartsAccessorie[] accessories = { };
	public PartsEffect[] effects = { };
	
	public PartsGroup[] upperPartsGroups = { };
	public PartsGroup[] lowerPartsGroups = { };
	
	public DefaultOutlook[] defaultOutlooks = { };
	public OutlookMapping[] outlookMaps = { };
	public int[] sorting = { };
	
	
	[Serializable]
	public class PartsData
	{
		public int id;
		public CharacterId characterId;
		public string[] modelNames = { };
		public string modelGroupHash = "";
		public AccessoriePosition accessoriePosition;
		public OutlookPosition position;
		public string altName = "";
		public int[] restrictIds = { };
		public DecrorationMapDetail[] decrorationMapDetails;
		public Dictionary<int, DecrorationMapDetail> decrorationMapDetailDict = new Dictionary<int, DecrorationMapDetail>();
		public BuyType buyType = BuyType.COIN;
		public int cost;
		public string spriteName = "";
		public int minLevel;
		public int sorting;
		public bool isEventOutlook;
		public bool isAvailable;
		
		public string name
		{
			get
			{
				return Translate.T("outlook." + id + ".name");
			}
		}
		
		public string description
		{
			get
			{
				return Translate.T("outlook." + id + ".description");
			}
		}
		
		/// <summary>
		/// The characterId parameter shadows the field and is used only for accessories, indexed by
		/// the converted id minus one, so a conversion result of 2 reads modelNames[1]. Other
		/// positions need at least one entry in modelNames; Commit always gives them exactly one.
		/// An unknown position, a too-high index or an empty name yields "".
		/// </summary>
		public string GetModelPrefabPath (CharacterId characterId)
		{
			switch (position)
			{
				case OutlookPosition.UPPER:
				{
					return "Outlooks/UpperParts/" + modelNames[0];
				}
				case OutlookPosition.LOWER:
				{
					return "Outlooks/LowerParts/" + modelNames[0];
				}
				case OutlookPosition.ACCESSORIE:
				{
					int characterIndex = Common.CharacterEnum2CharacterId(characterId) - 1;
					if (characterIndex >= modelNames.Count() || string.IsNullOrEmpty(modelNames[characterIndex]))
					{
						return "";
					}
					else
					{
						return "Outlooks/Accessories/" + modelNames[characterIndex];
					}
				}
				case OutlookPosition.EFFECT:
				{
					return "Outlooks/Effects/" + modelNames[0];
				}
			}
			
			return "";
		}
		
		/// <summary>
		/// Uses the discount price only while a discount is active; discountData is read only after
		/// that check, so it is never null here.
		/// </summary>
		public int finalCost
		{
			get
			{
				if (this.isDiscounting)
				{
					return discountData.discountPrice;
				}
				else
				{
					return cost;
				}
			}
		}
		
		public string minLevelString
		{
			get
			{
				// A minLevel of zero or below is shown as "LV.1".
				return "LV." + Mathf.Max(1, minLevel);
			}
		}
		
		public bool canUnlock
		{
			get
			{
				return isAvailable && !isEventOutlook;
			}
		}
		
		#region SHOW IN WHICH SECTION
		/// <summary>
		/// HEAD and any position not listed map to UPPER; only BACK, TAIL and HIP map to LOWER.
		/// </summary>
		public OutlookSection outlookSection
		{
			get
			{
				switch (accessoriePosition)
				{
					case AccessoriePosition.HEAD:
						return OutlookSection.UPPER;
					case AccessoriePosition.BACK:
					case AccessoriePosition.TAIL:
					case AccessoriePosition.HIP:
						return OutlookSection.LOWER;
				}
				return OutlookSection.UPPER;
			}
		}
		#endregion
		
		public bool isHot
		{
			get
			{
				return Game.runtimeData.hotOutlookIds.Contains(id);
			}
		}
		
		public bool isDiscounting
		{
			get
			{
				// ContainsKey is checked first so the indexer cannot throw for ids without a
				// discount entry.
				return Game.runtimeData.discountedOutlooks.ContainsKey(id) && Game.runtimeData.discountedOutlooks[id].isDiscounting;
			}
		}
		
		public Data.DiscountedOutlook discountData
		{
			get
			{
				if (this.isDiscounting)
				{
					return Game.runtimeData.discountedOutlooks[id];
				}
				return null;
			}
		}
		
	}
	
	[Serializable]
	public class DecrorationMapDetail
	{
		public int outlookId;
		public string parentObjectName = "";
		public Vector3 relativePosition;
		public Vector3 relativeRotation;
		/// <summary>
		/// Defaults to unit scale so a detail left unedited does not shrink the attached model to
		/// nothing.
		/// </summary>
		public Vector3 relativeScale = new Vector3(1, 1, 1);

		public bool canWear;
	}
	
	[Serializable]
	public class PartsBasic
	{
		public int id;
		public CharacterId characterId;
		public BuyType buyType = BuyType.COIN;
		public int cost;
		public string spriteName = "";
		public string modelName = "";
		public int minLevel;
		public int sorting;
		public bool isEventOutlook;
		public bool isAvailable;
		public string groupHash = null;
		
		/// <summary>
		/// Returns the translation key itself, unlike PartsData.name, which returns translated
		/// text.
		/// </summary>
		public string name
		{
			get
			{
				return "outlook." + id + ".name";
			}
		}
		
		/// <summary>
		/// Searches upper groups before lower groups and returns the index within whichever array
		/// matched, so the same number can refer to either array. A null or empty hash gives -1.
		/// </summary>
		public int groupIndex
		{
			get
			{
				if (string.IsNullOrEmpty(groupHash))
				{
					return -1;
				}
				
				var Data = OutlookData.GetData();
				for(int i = 0; i < Data.upperPartsGroups.Length; i++)
				{
					if (Data.upperPartsGroups[i].groupHash == groupHash)
					{
						return i;
					}
				}
				for(int i = 0; i < Data.lowerPartsGroups.Length; i++)
				{
					if (Data.lowerPartsGroups[i].groupHash == groupHash)
					{
						return i;
					}
				}
				
				// A hash found in neither array is cleared as a side effect, so later calls return
				// -1 straight away.
				groupHash = "";
				return -1;
			}
		}
	}
	
	[Serializable]
	public class PartsAccessorie
	{
		public int id;
		public AccessoriePosition accessoriePosition;
		public BuyType buyType = BuyType.COIN;
		public int cost;
		public string spriteName = "";
		public string[] modelNames = { };
		public int minLevel;
		public int sorting;
		public bool isEventOutlook;
		public bool isAvailable;
		public bool isSameModelName;
		
		
		public string name
		{
			get
			{
				return "outlook." + id + ".name";
			}
		}
		
		/// <summary>
		/// The index is the converted character id minus one; an index past the end gives "", while
		/// an empty entry falls back to the character enum's name.
		/// </summary>
		public string GetModelName (CharacterId characterId)
		{
			var idex = Common.CharacterEnum2CharacterId(characterId) - 1;
			if (idex >= modelNames.Count())
			{
				return "";
			}
			
			if (string.IsNullOrEmpty(modelNames[idex]))
			{
				return characterId.ToString();
			}
			return modelNames[idex];
		}
		
		public void SetModelName (CharacterId characterId, string modelName)
		{
			var idex = Common.CharacterEnum2CharacterId(characterId) - 1;
			
			if (idex >= modelNames.Count())
			{
				// Pads with empty names until the index fits: a length of 1 and an index of 3
				// grows the array to 4 entries, and the last one is then set.
				var temp = modelNames.ToList();
				while (idex >= temp.Count())
				{
					temp.Add("");
				}
				
				modelNames = temp.ToArray();
			}
			
			modelNames[idex] = modelName;
		}
		
		#region SHOW IN WHICH SECTION
		public OutlookSection outlookSection
		{
			get
			{
				switch (accessoriePosition)
				{
					case AccessoriePosition.HEAD:
						return OutlookSection.UPPER;
					case AccessoriePosition.BACK:
					case AccessoriePosition.TAIL:
					case AccessoriePosition.HIP:
						return OutlookSection.LOWER;
				}
				return OutlookSection.UPPER;
			}
		}
		#endregion
		
		/// <summary>
		/// MemberwiseClone is shallow, so the clone shares modelNames with the original until
		/// SetModelName has to grow the array; setting within range changes both.
		/// </summary>
		public PartsAccessorie Clone()
		{
			return MemberwiseClone() as PartsAccessorie;
		}
	}
	
	[Serializable]
	public class PartsEffect
	{
		public int id;
		public BuyType buyType = BuyType.COIN;
		public int cost;
		public string spriteName = "";
		public string modelName = "";
		public int minLevel;
		public int sorting;
		public bool isEventOutlook;
		public bool isAvailable;
		
		public string name
		{
			get
			{
				return "outlook." + id + ".name";
			}
		}
	}
	
	[Serializable]
	public class PartsGroup
	{
		public string groupHash;
		public string groupName;
		public CharacterId characterId;
		
		/// <summary>
		/// Returns null when groupName is empty even if groupHash would match; otherwise the first
		/// part with the same hash, upper parts before lower parts.
		/// </summary>
		public PartsBasic GetSamplePart ()
		{
			if (string.IsNullOrEmpty(groupName))
			{
				return null;
			}

			foreach (var part in GetData().upperParts)
			{
				if (part.groupHash == groupHash)
				{
					return part;
				}
			}

			foreach (var part in GetData().lowerParts)
			{
				if (part.groupHash == groupHash)
				{
					return part;
				}
			}

			return null;
		}
	}

	[Serializable]
	public class DefaultOutlook
	{
		public CharacterId characterId;
		public int defaultUpperPart;
		public int defaultLowerPart;
		public int defaultHeadpeice;
		public int defaultDecoration;
		public int defaultEffect;
		public int price;
		
		public Data.OutlookSet outlookSet
		{
			get
			{
				// The order upper, lower, head, decoration, effect is the order Data.OutlookSet
				// receives the ids.
				var list = new int[] {defaultUpperPart, defaultLowerPart, defaultHeadpeice, defaultDecoration, defaultEffect}.ToList();
				return new Data.OutlookSet(characterId, list);
			}
		}
	}
	
	[Serializable]
	public class OutlookMapping
	{
		public int partsDecorationId;
		public OutlookMappingDetail[] outlookMappingDetails = { };
		
		/// <summary>
		/// Linear search of the shared accessories by id; null when none matches.
		/// </summary>
		public PartsAccessorie partsAccessorie
		{
			get
			{
				foreach(var partsAccessorie_ in GetData().accessories)
				{
					if (partsAccessorie_.id == partsDecorationId)
					{
						return partsAccessorie_;
					}
				}
				return null;
			}
		}
		
		/// <summary>
		/// A missing hash is not an error: an empty detail is created, stored through
		/// SetMappingDetail and returned, so edits to it persist.
		/// </summary>
		public OutlookMappingDetail GetMappingDetail (string groupHash)
		{
			for (int i=0; i<outlookMappingDetails.Count(); i++)
			{
				if (outlookMappingDetails[i].groupHash == groupHash)
				{
					return outlookMappingDetails[i];
				}
			}
			var detail = new OutlookMappingDetail();
			detail.groupHash = groupHash;
			SetMappingDetail(detail);
			return detail;
		}
		
		/// <summary>
		/// Replaces every entry with the same hash, so duplicates all become this detail; with no
		/// match the array is reallocated with the detail appended.
		/// </summary>
		public void SetMappingDetail (OutlookMappingDetail detail)
		{
			bool replaced = false;
			for (int i=0; i<outlookMappingDetails.Count(); i++)
			{
				if (outlookMappingDetails[i].groupHash == detail.groupHash)
				{
					outlookMappingDetails[i] = detail;
					replaced = true;
				}
			}
			
			if (!replaced)
			{
				var temp = outlookMappingDetails.ToList();
				temp.Add(detail);
				outlookMappingDetails = temp.ToArray();
			}
		}
		
		/// <summary>
		/// Shallow copy: the clone shares outlookMappingDetails, so in-place replacements affect
		/// both until an append gives the clone its own array.
		/// </summary>
		public OutlookMapping Clone()
		{
			return MemberwiseClone() as OutlookMapping;
		}
	}
	
	[Serializable]
	public class OutlookMappingDetail
	{
		public string groupHash = "";
		public string parentObjectName = "";
		public Vector3 relativePosition;
		public Vector3 relativeRotation;
		public Vector3 relativeScale = new Vector3(1, 1, 1);
		public bool canWear;
	}
	
	/// <summary>
	/// With no mapping for the id, an empty one is appended to outlookMaps and returned, so callers
	/// always get an editable mapping.
	/// </summary>
	public OutlookMapping GetAccessorieMaps (int partsAccessorieId)
	{
		var outlookMaps = this.outlookMaps.ToList();
		
		foreach (var outlookMap in outlookMaps)
		{
			if (outlookMap.partsDecorationId == partsAccessorieId)
			{
				return outlookMap;
			}
		}
		
		var outlookMap0 = new OutlookMapping();
		
		outlookMap0.partsDecorationId = partsAccessorieId;
		
		outlookMaps.Add(outlookMap0);
		
		this.outlookMaps = outlookMaps.ToArray();
		
		return outlookMap0;
	}
	
	/// <summary>
	/// A character without an entry gets a new one with all part ids zero, appended to
	/// defaultOutlooks.
	/// </summary>
	public DefaultOutlook GetDefaultOutlook (CharacterId characterId)
	{
		for (int i=0; i<defaultOutlooks.Count(); i++)
		{
			if (defaultOutlooks[i].characterId == characterId)
			{
				return defaultOutlooks[i];
			}
		}
		
		var defaultOutlookList = this.defaultOutlooks.ToList();
		var defaultOutlook = new DefaultOutlook();
		defaultOutlook.characterId = characterId;
		defaultOutlookList.Add(defaultOutlook);
		this.defaultOutlooks = defaultOutlookList.ToArray();
		
		return defaultOutlook;
	}
	
	/// <summary>
	/// Only replaces existing entries; an unknown character is ignored, so GetDefaultOutlook must
	/// have created its entry first.
	/// </summary>
	public void SetDefaultOutlook (CharacterId characterId, DefaultOutlook defaultOutlook)
	{
		for (int i=0; i<defaultOutlooks.Count(); i++)
		{
			if (defaultOutlooks[i].characterId == characterId)
			{
				defaultOutlooks[i] = defaultOutlook;
			}
		}
	}
	
	/// <summary>
	/// A missing asset yields null, which leaves the cache empty, so every call then retries the
	/// load.
	/// </summary>
	public static OutlookData GetData ()
	{
		if (_outlookData == null)
		{
			_outlookData = Resources.Load("OutlookData") as OutlookData;
		}
		return _outlookData;
	}
	
	/// <summary>
	/// Rebuilds partsDatas in the order upper, lower, accessories, effects. Accessories must come
	/// after the upper and lower parts because their mapping search scans partsDataList for parts
	/// whose group hash matches.
	/// </summary>
	public void Commit ()
	{
		List<PartsData> partsDataList = new List<PartsData>();

		upperParts.ToList().ForEach(upper =>
		{
			partsDataList.Add(new PartsData
			{
				id = upper.id,
				characterId = upper.characterId,
				position = OutlookPosition.UPPER,
				modelNames = new string[] { upper.modelName },
				modelGroupHash = upper.groupHash,
				cost = upper.cost,
				buyType = upper.buyType,
				decrorationMapDetails = new DecrorationMapDetail[] { },
				spriteName = upper.spriteName,
				altName = string.Empty,
				sorting = upper.sorting,
				minLevel = upper.minLevel,
				isAvailable = upper.isAvailable,
				isEventOutlook = upper.isEventOutlook,
			});
		});
		
		lowerParts.ToList().ForEach(lower =>
		{
			partsDataList.Add(new PartsData
			{
				id = lower.id,
				characterId = lower.characterId,
				position = OutlookPosition.LOWER,
				modelNames = new string[] { lower.modelName },
				modelGroupHash = lower.groupHash,
				cost = lower.cost,
				buyType = lower.buyType,
				decrorationMapDetails = new DecrorationMapDetail[] { },
				spriteName = lower.spriteName,
				altName = string.Empty,
				sorting = lower.sorting,
				minLevel = lower.minLevel,
				isAvailable = lower.isAvailable,
				isEventOutlook = lower.isEventOutlook,
			});
		});
		
		accessories.ToList().ForEach(accessorie =>
		{
			// ids keeps each part to one placement per accessory: when several mapping details
			// match the same part, only the first one found is used.
			List<int> restrictIds = new List<int>();
			List<OutlookData.DecrorationMapDetail> detailMaps = new List<DecrorationMapDetail>();
			List<int> ids = new List<int>();
			
			outlookMaps.ToList().ForEach(outlookMapping =>
			{
				if (outlookMapping.partsDecorationId != accessorie.id)
				{
					return;
				}
								
				outlookMapping.outlookMappingDetails.ToList().ForEach(outlookMappingDetail => 
				{
					partsDataList.ForEach(partData =>
					{
						if (partData.modelGroupHash == outlookMappingDetail.groupHash && !ids.Contains(partData.id))
						{
							var decrorationMapDetail = new DecrorationMapDetail();
							decrorationMapDetail.outlookId = partData.id;
							decrorationMapDetail.parentObjectName = outlookMappingDetail.parentObjectName;
							decrorationMapDetail.relativePosition = outlookMappingDetail.relativePosition;
							decrorationMapDetail.relativeScale = outlookMappingDetail.relativeScale;
							decrorationMapDetail.relativeRotation = outlookMappingDetail.relativeRotation;
							decrorationMapDetail.canWear = outlookMappingDetail.canWear;
							detailMaps.Add(decrorationMapDetail);
							ids.Add(partData.id);
							// Parts the accessory cannot be worn with are recorded in restrictIds
							// as well as in the placement list.
							if (!outlookMappingDetail.canWear)
							{
								restrictIds.Add(partData.id);
							}
						}
					});
				});
			});
			
			// Accessories apply to any character, and altName holds the translation key from
			// PartsAccessorie.name; modelNames is the accessory's own array reference, not a copy.
			partsDataList.Add(new PartsData
			{
				id = accessorie.id,
				characterId = CharacterId.NONE,
				position = OutlookPosition.ACCESSORIE,
				modelNames = accessorie.modelNames,
				modelGroupHash = string.Empty,
				restrictIds = restrictIds.ToArray(),
				cost = accessorie.cost,
				buyType = accessorie.buyType,
				decrorationMapDetails = detailMaps.ToArray(),
				spriteName = accessorie.spriteName,
				altName = accessorie.name,
				sorting = accessorie.sorting,
				minLevel = accessorie.minLevel,
				accessoriePosition = accessorie.accessoriePosition,
				isAvailable = accessorie.isAvailable,
				isEventOutlook = accessorie.isEventOutlook,
			});
		});
		
		// Effects are added last, so accessory mappings never see them, and their group hash is
		// always empty.
		effects.ToList().ForEach(effect =>
		{
			partsDataList.Add(new PartsData
			{
				id = effect.id,
				characterId = CharacterId.NONE,
				position = OutlookPosition.EFFECT,
				modelNames = new string[] { effect.modelName },
				modelGroupHash = string.Empty,
				cost = effect.cost,
				buyType = effect.buyType,
				decrorationMapDetails = new DecrorationMapDetail[] { },
				spriteName = effect.spriteName,
				altName = string.Empty,
				sorting = effect.sorting,
				minLevel = effect.minLevel,
				isAvailable = effect.isAvailable,
				isEventOutlook = effect.isEventOutlook,
			});
		});
		
		// Replaces the whole array, discarding any earlier contents of partsDatas.
		partsDatas = partsDataList.ToArray();
	}
}
