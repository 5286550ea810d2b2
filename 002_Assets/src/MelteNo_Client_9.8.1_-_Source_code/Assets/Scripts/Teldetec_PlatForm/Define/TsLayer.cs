using System;
using UnityEngine;

namespace UnityEngine
{
	/// <summary>
	/// Layer class used to easily identify and manage layers
	/// </summary>
	public struct TsLayer
	{
		// Construct for a specific layer
		private TsLayer( int val ) { m_value = val; }

		// Member data, the bit representation of a layer ( not bitwise masked )
		private int m_value;

		// The base layers, Unity has 32 Layers you can assign
		public static TsLayer DEFAULT = new TsLayer( 0 );
		public static TsLayer TRANSPARENT_FX = new TsLayer( 1 );
		public static TsLayer IGNORE_RAYCAST = new TsLayer( 2 );
		public static TsLayer WATER = new TsLayer( 4 );
		public static TsLayer IGNORE_PARTITION = new TsLayer( 9 );
		public static TsLayer TERRAIN = new TsLayer( 8 );
		public static TsLayer CHARACTER = new TsLayer( 10 );
		public static TsLayer BATTLE_PLAYER = new TsLayer( 11 );
		public static TsLayer LOBBY_PLAYER = new TsLayer( 12 );
		public static TsLayer HIGH_QUALITY = new TsLayer( 13 );
		public static TsLayer LOW_QUALITY = new TsLayer( 14 );
		public static TsLayer SMALL_OBJECT = new TsLayer( 15 );
		public static TsLayer GRID_PLANE = new TsLayer( 16 );
		public static TsLayer M_SMALL = new TsLayer( 17 );
		public static TsLayer M_MEDIUM = new TsLayer( 18 );
		public static TsLayer EventUI = new TsLayer( 20 );
		public static TsLayer EmptyBG = new TsLayer(23);		
		public static TsLayer GATE = new TsLayer( 25 );
		public static TsLayer BUILDING = new TsLayer( 26 );
		public static TsLayer PICKING_FRIEND_ONLY = new TsLayer( 27 );
		public static TsLayer PICKING_PLAYER_ONLY = new TsLayer( 28 );
		public static TsLayer PICKING_ENEMY_ONLY = new TsLayer( 29 );
		public static TsLayer VIEW_UI = new TsLayer( 30 );
		/// <summary>
		/// Layer 31 gives 1 &lt;&lt; 31, which is negative as an int. The uint cast in Bit keeps it
		/// as the top bit, 0x80000000.
		/// </summary>
		public static TsLayer UI = new TsLayer( 31 );

		/// <summary>
		/// Default all mask
		/// </summary>
		public static TsLayerMask EVERYTHING = new TsLayerMask( uint.MaxValue );

		/// <summary>
		/// Default no mask
		/// </summary>
		public static TsLayerMask NOTHING = new TsLayerMask( 0 );

		/// <summary>
		/// Returns the layer as a bit value, 2 to the power of val
		/// </summary>
		public uint Bit { get { return (uint)( 1 << m_value ); } }

		/// <summary>
		/// Returns the name assigned in the project's layer settings, or an empty string for an
		/// unnamed layer.
		/// </summary>
		public override string ToString()
		{
			return LayerMask.LayerToName( m_value );
		}

		/// <summary>
		/// Returns a bit or combination of them
		/// </summary>
		public static TsLayerMask operator+ ( TsLayer layer1, TsLayer layer2 )
		{
			uint bits = layer1.Bit | layer2.Bit;
			return new TsLayerMask( bits );
		}

		/// <summary>
		/// Adding a layer already in the mask leaves the mask unchanged, because bits are OR-ed.
		/// </summary>
		public static TsLayerMask operator+ ( TsLayerMask layerMask, TsLayer layer2 )
		{
			uint bits = (uint)layerMask | layer2.Bit;
			return new TsLayerMask( bits );
		}


		/// <summary>
		/// Subtracts a bit or combination of them from the mask
		/// </summary>
		public static TsLayerMask operator- ( TsLayer layer1, TsLayer layer2 )
		{
			// Gives layer1's bit alone, or an empty mask when both are the same layer.
			uint bits = layer1.Bit & ~layer2.Bit;
			return new TsLayerMask( bits );
		}

		public static TsLayerMask operator- ( TsLayerMask layerMask, TsLayer layer2 )
		{
			uint bits = (uint)layerMask & ~layer2.Bit;
			return new TsLayerMask( bits );
		}



		/// <summary>
		/// As int a layer is its index, for GameObject.layer. As TsLayerMask it is its bit.
		/// Example: CHARACTER is 10 as int but 1024 as a mask.
		/// </summary>
		public static implicit operator int( TsLayer layer )
		{
			return (int)layer.m_value;
		}

		public static implicit operator TsLayerMask( TsLayer layer )
		{
			return new TsLayerMask( layer.Bit );
		}

		public static implicit operator String( TsLayer layer )
		{
			return layer.ToString();
		}

	}
}
