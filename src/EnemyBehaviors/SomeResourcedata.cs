/*
 * One entry of the resource list: id, type, load flag and path.
 */
using System;

namespace EnemyBehaviors
{
	class SomeResourcedata
	{
		public int Id = 0;
		public int Type;
		public bool IsLoad = false;
		public string Path;

	}
}
