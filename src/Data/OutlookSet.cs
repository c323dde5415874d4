using System.Collections.Generic;
using System.Linq;

namespace Data
{
	/// <summary>
	/// The parts a character wears. Its string form is the worn outlook ids joined by commas; the
	/// position of each id comes from the outlook data.
	/// </summary>
	public class OutlookSet
	{
		public CharacterId characterId;
		public OutlookData.PartsData upper;
		public OutlookData.PartsData lower;
		public OutlookData.PartsData effect;
		public List<OutlookData.PartsData> accessories = new List<OutlookData.PartsData>();

		public OutlookSet (CharacterId characterId, List<int> outlookIds)
		{
			this.characterId = characterId;
			outlookIds.ForEach(AddOutlook);
		}

		/// <summary>
		/// The character is the one the upper part belongs to.
		/// </summary>
		public OutlookSet (string outlookString)
			: this(CharacterId.NONE, outlookString.Split(',').Select(s => { int id; int.TryParse(s, out id); return id; }).ToList())
		{
			if (upper != null)
				characterId = upper.characterId;
		}

		public bool haveAccessories { get { return accessories.Count > 0; } }

		public IEnumerable<int> accessorieIds { get { return accessories.Select(a => a.id); } }

		/// <summary>
		/// Wears the part in its slot; an accessory replaces the one at the same body position.
		/// Unknown ids are ignored.
		/// </summary>
		public void AddOutlook (int outlookId)
		{
			var part = OutlookData.GetData().partsDatas.FirstOrDefault(p => p.id == outlookId);
			if (part == null)
				return;
			switch (part.position)
			{
				case OutlookPosition.UPPER:
					upper = part;
					break;
				case OutlookPosition.LOWER:
					lower = part;
					break;
				case OutlookPosition.EFFECT:
					effect = part;
					break;
				case OutlookPosition.ACCESSORIE:
					accessories.RemoveAll(a => a.accessoriePosition == part.accessoriePosition);
					accessories.Add(part);
					break;
			}
		}

		public void RemoveAccessoryAndEffect (int outlookId)
		{
			accessories.RemoveAll(a => a.id == outlookId);
			if (effect != null && effect.id == outlookId)
				effect = null;
		}

		public override string ToString ()
		{
			var parts = new List<OutlookData.PartsData> { upper, lower, effect };
			parts.AddRange(accessories);
			return string.Join(",", parts.Where(p => p != null).Select(p => p.id.ToString()).ToArray());
		}
	}
}
