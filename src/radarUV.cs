using UnityEngine;

public class radarUV : MonoBehaviour {

	public float xOffset;
	public float yOffset;
	public int numRowsCols=2;
	public int atlasXCol=1;
	public int atlasYRow=2;
	//    1,1 1,2     x, y   x=col, y=row
	//    2,1 2,2
	void Awake() {
		setUV(atlasXCol, atlasYRow);
	}
	
	/// <summary>
	/// XCol and YRow are 1-based and 0 keeps the current offset. With numRowsCols=2, col 1 row 2
	/// gives offsets 0,0 (the bottom-left cell), since row 1 is the top row.
	/// </summary>
	public void setUV(int XCol, int YRow) {
		if (XCol!=0)
			xOffset = (1.0f/numRowsCols)*(XCol-1)*1;
		if (YRow!=0)
			yOffset = (1.0f/numRowsCols)*(numRowsCols-YRow)*1;
		
		Vector2[]uvArray=new Vector2[GetComponent<MeshFilter>().mesh.vertices.Length]; // grab our vertices
		uvArray=GetComponent<MeshFilter>().mesh.uv; // grab our uv's
		
		for (int i=0;i<uvArray.Length;i++) {
			uvArray[i]=new Vector2((uvArray[i].x/numRowsCols)+xOffset,(uvArray[i].y/numRowsCols)+yOffset); // redo our uv's by grabbing the uv, then depending on how many columns/rows we've declared, divide them accordingly, finally shifting them into place with the offsets.
		}
		GetComponent<MeshFilter>().mesh.uv=uvArray; // set our new uv's
	}
}
