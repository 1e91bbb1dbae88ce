/*
 * Counts cells in the (2R+1)-square around a block on layer 0 that are missing or not acting
 * empty; R=1 checks 9 cells.
 */
using UnityEngine;

public static class maze {
	public static int RScore(this Block b, int R) {
		int sum=0;
		for(int ix=b.x-R; ix <= b.x+R; ix++) {
			for(int iy=b.y-R; iy <= b.y+R; iy++) {
				Block r = b.blockMap.GetBlockAt(ix,iy,0);
				if(r!=null){
					if(!r.actAsEmptyBlock) {
						sum=sum+1;
					}
				} else {
					sum=sum+1;
				}
			}
		}
		return sum;
	}
}
