/*
 * Hands out object ids by scanning upward from the last id it gave, so ids freed below that point
 * are not reused by this method.
 */
using System;

using jalbenex;
using jalbenex.manager;

namespace jalbenex.manager
{
	/// <summary>
	/// Summary description for FastIDManager.
	/// </summary>
	public sealed class FastIDManager : IDManager
	{
		private int _max_id;

		public FastIDManager()
		{
			_max_id = 0;
		}

		public sealed override int allocate_id(object o)
		{
			int id = _max_id;

			while(true) {
				if(!_items.Contains(id)) {

					// Keeps the returned id so the next scan starts from it.
					_max_id = id;
					_items[id] = o;
					return id;
				}
				id++;
			}
		}
	}
}
