/*
 * Holds a room's title, remarks, framework and current selection, and can reset them to empty.
 */
using System.IO.Compression;
using System.Json;
using RalviLin.Mobile;

namespace RalviLin.Share
{
	public class Room
	{

		public Room ()
		{
            // Running the reset here makes the string properties start as empty strings rather
            // than null.
            Initialize();
		}

        public string Title { get; set; }
        public string Remarks { get; set; }
        public Framework Framework { get; set; }
        public string SelectedType { get; set; }
        public Entry SelectedModel { get; set; }

        public void Clear()
        {
            Initialize();
        }

        /// <summary>
        /// Framework is not assigned here, so it keeps its value across Clear.
        /// </summary>
        public void Initialize()
        {
            Title = "";
            Remarks = "";
            SelectedType = "";
            SelectedModel = null;
        }


	}

}
