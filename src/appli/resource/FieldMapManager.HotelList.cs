/*
 * Fills hotelSelectList_ with one-element index arrays for opened hotels whose type matches the
 * panel's chip type and that setHotelInfo does not already hold.
 */
using System.Collections.Generic;
using UnityEngine;

namespace appli.resource
{
	public partial class FieldMapManager
	{
		private void initHotelList()
		{
			hotelSelectList_ = new List<object>();
			
			// Chip types 18, 19 and 20 give levels 0, 1 and 2; any other chip type keeps -1.
			int level = -1;
			
			if ( selectPanel_.chipType == 18 ) {
				level = 0;
			}
			
			if ( selectPanel_.chipType == 19 ) {
				level = 1;
			}
			
			if ( selectPanel_.chipType == 20 ) {
				level = 2;
			}
			
			int cnt = 0;
			for( int i=0;i < ap_.player.openDish.Length; i++ ) {
				if ( ap_.player.openDish[i] == AppData.YES 
				    && ap_.hotelList[i].hotelType == level ) {
					int sc = 0;
					
					// Counts setHotelInfo entries whose first element is hotel i; only hotels with
					// none get listed.
					for( int j=0;j<selectPanel_.setHotelInfo.Count;j++ ) {
						int[] num = (int[])selectPanel_.setHotelInfo[j];
						
						if ( num[0] == i ) {
							sc++;
						}
					}
					
					if ( sc == 0 ) {
						hotelSelectList_.Add( new int[]{ i });
						cnt++;
					}
				}
			}
		}
	}
}
