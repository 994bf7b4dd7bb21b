/*
 * Serializable data records for the hex map: a grid cell's saved state, the event placed at a
 * coordinate, the config fields of an event point, chapter settings and chapter goals. They hold
 * only public fields and no logic, so Unity serialization can read and write them directly. Many
 * settings, such as need_items, is_once and show_cond, are kept as raw strings. Parsing them into
 * usable values is left to the code that reads these records.
 */
using System;
using UnityEngine;

namespace NHexagonMapData
{
	[Serializable]
	public class MapEventData
	{
		public int Step;
		public string Description;
	}

	[Serializable]
	public class EventData {
		public int x;
		public int y;
		public string point_symbol;
	}

	[Serializable]
	public class GirdMapSaveData
	{
		/// <summary>
		/// 格子坐标x
		/// </summary>
		public int x;
		/// <summary>
		/// 格子坐标y
		/// </summary>
		public int y;
		/// <summary>
		/// 是否有迷雾
		/// </summary>
		public int fogState;
		/// <summary>
		/// 是否有事件点
		/// </summary>
		public string EventID;
		/// <summary>
		/// 事件是否解锁
		/// </summary>
		public string LightState;
	}

	[Serializable]
	public class EventPointInfo
	{
		public string point_symbol;

		public string point_type;

		public string init_state;

        public string need_items;

        public string is_once;

		public string data;

		public string changeto;

        public string icon;

        public string scence;

        public string flag;
	}

    [Serializable]
    public class ChapterInfo
    {
        public string chapter_symbol;

        public string name;

        public int side_length;

        public int random_num;

        public string show_cond;

        public int scene_id;

        public string chapter_goal;
    }

    [Serializable]
    public class ChapterGoalData
    {
        public string symbol;

        public float percent;

        public string monster;

        public string loot;

        public string title;

        public string desc;

        public string button_1;

        public string button_2;
    }
}
