/*
 * Renders an integer, with optional prefix glyphs, as a mesh of textured quads, one per glyph,
 * each cut from a single row of glyph cells in a texture. RebuildMesh splits the number into the
 * digits array and sums the kerned widths. It rebuilds the geometry only when the glyph count or
 * the kerning changes, but rewrites the UVs on every call. Start must run first because it creates
 * the mesh and the arrays. SavePosition and Restart snapshot and restore the placement, and Hide
 * and Show move the label off screen and back.
 */
using UnityEngine;

[System.Serializable]
public class Labeler : MonoBehaviour {
	private Mesh mesh;
	private Vector3[] newVertices;
	private Vector2[] newUV;
	private int[] newTriangles;
	private MeshFilter meshFilter;
	
	private Vector3[] newNormals;
	private Level level;
	public float heightFactor = 100;
	public float widthFactor = 0.2f;
	
	public int number = 815;
	public int[] prefix;
	
	public bool isHidden = false;
	
	public bool pixelPerfect = false;
	
	public Vector3 blPositionOnScreen;
	public Camera uiCam;
	
	/// <summary>
	/// Size of one glyph cell in screen pixels; CalibrateScale turns it into the world-space letter
	/// size.
	/// </summary>
	public Vector3 originalTextureCellSize;
	
	public bool fixedFont = true;
	/// <summary>
	/// Per-glyph spacing in pixels, indexed by glyph value, added before and after each quad;
	/// digits and prefix entries both index these arrays.
	/// </summary>
	public int[] preKerning;
	public int[] postKerning;
	
	public bool prefixOnly = false;
	public bool displayPrefix = true;
	
	
	public float pixelSize;
	private Vector3 currentPosition;
	private Transform myTransform;
	private Vector3 offScreen = new Vector3(0, -2000, 0);
	
	private int numDigits;
	private int oldNumDigits;
	
	public Rect letterRect;
	public Rect textureLetterRect;
	
	public bool offsetDigitsLeft = true;
	
	/// <summary>
	/// Glyph values for the current label, prefix first, then the number's digits from most to
	/// least significant; it has ten slots, so prefix length plus digit count must not exceed ten.
	/// </summary>
	public int[] digits;
	
	private int tempNumber;
	private int theDigit;
	private int column;
	private int row;
	
	private float totalWidth;
	private float oldTotalWidth;
	
	private bool rebuildMesh;
	
	private int[] digitsKerning;
	private float kerningOffset;
	
	
	public bool autoCreate = false;
	
	public int[] initPrefix;
	public Vector3 initPosition;
	public Vector3 initBlPosition;
		
	public bool fixedPosition = true;
	public void Start () {
		level = Level.GetInstance();
		
		mesh = new Mesh();
		meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
		
		isHidden = false;
		myTransform = transform;
		currentPosition = myTransform.position;
		
		if (pixelPerfect)
			CalibrateScale();
		
		// Sized before any RebuildMesh call, which writes into both arrays.
		digits = new int[10];
		digitsKerning = new int[digits.Length];
		
		if (autoCreate)
			RebuildMesh();
	}
	
	public void SavePosition () {
		initPosition = myTransform.localPosition;
		initPrefix = prefix;
		initBlPosition = blPositionOnScreen;
	}
	
	public void Restart () {
		isHidden = false;
		myTransform.localPosition = initPosition;
		prefix = initPrefix;
		blPositionOnScreen = initBlPosition;
		number = 0;
		// -1 never equals a computed glyph count, so RebuildMesh is forced to rebuild the
		// geometry.
		oldNumDigits = -1;
		RebuildMesh();
	}
	
	public void SetScore (int n) {
		number = n;
		RebuildMesh();
	}
	
	public void CalibrateScale () {
		// Anchors the label at the screen position through the UI camera, then pushes it 200 units
		// along local z.
		myTransform.position = uiCam.ScreenToWorldPoint(blPositionOnScreen);
		myTransform.localPosition += new Vector3(0, 0, 200);
		
		CalculatePixelSize();
		
		// Converts the cell size from pixels to world units; a 16 by 24 cell with pixelSize 0.01
		// gives a 0.16 by 0.24 letter.
		letterRect.width = pixelSize * originalTextureCellSize.x;
		letterRect.height = pixelSize * originalTextureCellSize.y;
	}
	
	public void CalculatePixelSize () {
		// The world distance between two screen points one pixel apart on the near clip plane
		// gives world units per screen pixel.
		pixelSize = Vector3.Distance(uiCam.ScreenToWorldPoint(new Vector3(0,0,uiCam.nearClipPlane)),
			uiCam.ScreenToWorldPoint(new Vector3(1,0,uiCam.nearClipPlane)));
	}
	
	/// <summary>
	/// Counts glyphs as the prefix plus up to seven decimal digits, so values of a million or more
	/// count as seven; with prefixOnly only the prefix counts. For example, 815 with a one-entry
	/// prefix gives 4.
	/// </summary>
	public int Digits (int n) {
		if (prefixOnly)
			return prefix.Length;
		else if (n < 10)
			return 1 + prefix.Length;
		else if (n < 100)
			return 2 + prefix.Length;
		else if (n < 1000)
			return 3 + prefix.Length;
		else if (n < 10000)
			return 4 + prefix.Length;
		else if (n < 100000)
			return 5 + prefix.Length;
		else if (n < 1000000)
			return 6 + prefix.Length;
		else 
			return 7 + prefix.Length;
	}
	
	public void RebuildMesh () {
		if (fixedPosition) {
			myTransform.position = uiCam.ScreenToWorldPoint(blPositionOnScreen);
			myTransform.localPosition += new Vector3(0, 0, 200);
		}
		
		// The previous count and width are kept so that the geometry rebuild below can be skipped
		// when nothing changed.
		oldNumDigits = numDigits;
		rebuildMesh = false;
		
		numDigits = Digits(number);
		
		
		oldTotalWidth = totalWidth;
		totalWidth = 0;
		tempNumber = number;
		
		// Fills slots from the right. With 815 and a one-entry prefix, slots 3, 2 and 1 get 5, 1
		// and 8, and slot 0 gets the prefix. The number is divided only above slot prefix.Length,
		// because the leading digit needs no further shift.
		for (int i = numDigits-1; i > -1; i--) {
			if (i < prefix.Length)
				digits[i] = prefix[i];
			else
				digits[i] = tempNumber % 10;
			
			// Tracks each slot's post-kerning; a change means the quads must move, so the geometry
			// is rebuilt even when the count is unchanged.
			if (digitsKerning[i] != postKerning[digits[i]]) {
				digitsKerning[i] = postKerning[digits[i]];
				
				rebuildMesh = true;
			}
			
			if (i > prefix.Length)
					tempNumber /= 10;
					
			// Each glyph adds its pre-kerning, its letter width and its post-kerning to the total.
			totalWidth += (preKerning[digits[i]]*pixelSize)+letterRect.width +
				(postKerning[digits[i]]*pixelSize);
		}
		if (numDigits != oldNumDigits || rebuildMesh) {
			newVertices = new Vector3[numDigits*4];
			newTriangles = new int[numDigits*6];
			newUV = new Vector2[numDigits*4];
			newNormals = new Vector3[numDigits*4];
			
			
			// Starting at minus the total width makes the last quad end at the transform origin,
			// which right-aligns the text.
			if (!offsetDigitsLeft)
				kerningOffset = 0;
			else
				kerningOffset = totalWidth * -1;
			
			for (int i = 0; i < numDigits; i++) {
				kerningOffset += preKerning[digits[i]]*pixelSize;
				// Each quad starts one letter width further right, plus the kerning accumulated so
				// far. Each one also steps 0.1 along negative z, so overlapping quads never share
				// a depth.
				newVertices[(i*4)] = new Vector3((i)*letterRect.width+kerningOffset, 0, i*(0.1f*-1)); // bottom left
				newVertices[(i*4)+1] = new Vector3((newVertices[i*4].x)+letterRect.width, 0, i*(0.1f*-1)); //bottom right
				newVertices[(i*4)+2] = new Vector3((newVertices[i*4].x)+letterRect.width, letterRect.height, i*(0.1f*-1)); // top right
				newVertices[(i*4)+3] = new Vector3((newVertices[i*4].x), letterRect.height, i*(0.1f*-1)); // top left
				
				kerningOffset += postKerning[digits[i]]*pixelSize;
			}
			
			for (int i = 0; i < numDigits; i++) {
				// Two triangles per quad, using vertices 3-1-0 and 3-2-1 in the bottom-left,
				// bottom-right, top-right, top-left order set above.
				newTriangles[i*6] = (i*4)+3;
				newTriangles[(i*6)+1] = (i*4)+1;
				newTriangles[(i*6)+2] = (i*4);
				
				newTriangles[(i*6)+3] = (i*4)+3;
				newTriangles[(i*6)+4] = (i*4)+2;
				newTriangles[(i*6)+5] = (i*4)+1;
			}
			// Clear comes before the new arrays are assigned, because the old triangle indices
			// could point past a shorter new vertex array.
			mesh.Clear();
			mesh.vertices = newVertices;
			mesh.triangles = newTriangles;
			mesh.normals = newNormals;
			
			meshFilter.mesh = mesh;
		}
		for (int i = numDigits-1; i > -1; i--) {
			// Column picks the glyph cell by its value within a single texture row, so row stays
			// 0.
			column = digits[i];
			row = 0;
			
			// Bottom vertices take the cell's yMax and top vertices take its yMin, which flips the
			// cell vertically onto the quad.
			newUV[i*4] = new Vector2(textureLetterRect.xMin + textureLetterRect.width*column, textureLetterRect.yMax + textureLetterRect.height*row);
			newUV[i*4+1] = new Vector2(textureLetterRect.xMax + textureLetterRect.width*column, textureLetterRect.yMax + textureLetterRect.height*row);
			newUV[i*4+2] = new Vector2(textureLetterRect.xMax + textureLetterRect.width*column, textureLetterRect.yMin + textureLetterRect.height*row);
			newUV[i*4+3] = new Vector2(textureLetterRect.xMin + textureLetterRect.width*column, textureLetterRect.yMin + textureLetterRect.height*row);
		}
		
		// Because the UVs are rewritten on every call, a change of digit with the same count and
		// kerning only swaps texture cells.
		mesh.uv = newUV;
	}
	
	public void Hide () {
		// Saves the local position, then moves the world position away; Show restores the saved
		// local position.
		currentPosition = myTransform.localPosition;
		myTransform.position = offScreen;
		
		isHidden = true;
	}
	
	public void Show () {
		myTransform.localPosition = currentPosition;
		isHidden = false;
	}
	
	public void Main () {}
}
