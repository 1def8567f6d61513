/*
 * Configuration for a table layout item, filled by XML deserialization. The Upgrades array becomes
 * the base class's per-level upgrade table. Parallel arrays of table positions, decoration flags
 * and input priorities are exposed as read-only lists next to the table, chair and decoration
 * asset ids. Each underscore-prefixed array property is write-only and its getter throws, so code
 * reads the IList counterparts.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using System.Collections.Generic;

namespace Configs
{
	public class TableLayoutConfig : UpgradableItemConfigBase
	{
		public TableLayoutConfig()
		{
		}
		
		[XmlArray("Upgrades")]
		[XmlArrayItem("TableLayoutUpgradeConfig")]
		public TableLayoutUpgradeConfig[] _Upgrades
		{
			// Assigning the typed array to the inherited field lets GetUpgrade index it by level.
			get { throw new InvalidOperationException("Cannot retrieve property directly."); }
			set { upgrades = value; }
		}
		
		[XmlIgnore]
		public IList<Vector3> TablePositions { get; private set; }
		
		[XmlArray("TablePositions")]
		[XmlArrayItem("Vector3")]
		public Vector3[] _TablePositions
		{
			get { throw new InvalidOperationException("Cannot retrieve property directly."); }
			set { TablePositions = new System.Collections.ObjectModel.ReadOnlyCollection<Vector3>(value); }
		}
		
		[XmlIgnore]
		public IList<bool> TableDecorations { get; private set; }
		
		[XmlArray("TableDecorations")]
		[XmlArrayItem("bool")]
		public bool[] _TableDecorations
		{
			get { throw new InvalidOperationException("Cannot retrieve property directly."); }
			set { TableDecorations = new System.Collections.ObjectModel.ReadOnlyCollection<bool>(value); }
		}
		
		[XmlIgnore]
		public IList<int> TableInputPriorities { get; private set; }
		
		[XmlArray("TableInputPriorities")]
		[XmlArrayItem("int")]
		public int[] _TableInputPriorities
		{
			get { throw new InvalidOperationException("Cannot retrieve property directly."); }
			set { TableInputPriorities = new System.Collections.ObjectModel.ReadOnlyCollection<int>(value); }
		}
		
		public string TableId { get; set; }
		
		public string ChairId { get; set; }
		
		public string DecorationId { get; set; }
	}
}
