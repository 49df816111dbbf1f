/*
 * An ArrayList with a MovieClip-typed indexer; Add still accepts any object.
 */
using System.Collections;

namespace SwiftVisLib
{
	public class MovieClipList : ArrayList
	{
		/// <summary>
		/// Reading an element that is not a MovieClip throws InvalidCastException.
		/// </summary>
		public new MovieClip this[int index]
		{
			get
			{
				return (MovieClip)base[index];
			}
			set
			{
				base[index] = value;
			}
		}
	}
}
