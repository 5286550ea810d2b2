/*
 * Bit mask of Unity layers with one bit per layer index. It converts to uint, int and LayerMask,
 * and to and from a semicolon-separated list of layer names.
 */
using System;
using UnityEngine;


namespace UnityEngine
{
	/// <summary>
	/// Represents bitwise masked Layers
	/// </summary>
	public struct TsLayerMask
	{
		private uint m_bits;

		public TsLayerMask( uint bit )
		{
			m_bits = bit;
		}


		public TsLayerMask( TsLayer layer )
		{
			m_bits = layer.Bit;
		}


		public uint Bits
		{
			get { return m_bits; }
		}


		public uint InverseBits
		{
			get { return ~m_bits; }
		}


		/// <summary>
		/// Unlike InverseBits, flips the stored bits in place and then returns them.
		/// </summary>
		public uint Inverse()
		{
			m_bits = ~m_bits;
			return m_bits;
		}


		public bool Contains( TsLayer layer )
		{
			return ( m_bits & layer.Bit ) != 0;
		}


		public override string ToString()
		{
			string ret = string.Empty;

			for ( int i = 0; i < 32; i++ )
			{
				if ( ( m_bits & ( 1 << i ) ) != 0 )
				{
					ret += LayerMask.LayerToName( i );
					ret += ";";
				}
			}

			return ret;
		}

		/// <summary>
		/// Names Unity does not know, including the empty piece after ToString's trailing
		/// semicolon, give -1 and are skipped. ToString output therefore parses back to the same
		/// mask for named layers.
		/// </summary>
		public static TsLayerMask Parse( string layerNames )
		{
			string[] names = layerNames.Split( ';' );
			uint bits = 0;

			for ( int i = 0; i < names.Length; i++ )
			{
				int layer = LayerMask.NameToLayer( names[i] );
				if ( layer < 0 )
					continue;
				bits |= ( 1u << layer );
			}

			return new TsLayerMask( bits );
		}


		public static implicit operator uint( TsLayerMask layerMask )
		{
			return layerMask.m_bits;
		}

		public static implicit operator int( TsLayerMask layerMask )
		{
			return (int)layerMask.m_bits;
		}


		public static implicit operator LayerMask( TsLayerMask layerMask )
		{
			return ( (int)layerMask.m_bits );
		}

	}
}
