using System;

namespace EnemyBehaviors
{
	class MapSaveData2
	{
		public int Id = 0;
		public int Type;
		public bool IsLoad = false;
		public string Path;

	}
}
