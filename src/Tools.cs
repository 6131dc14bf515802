/*
 * Static helpers shared across the game: distances measured on the x/z plane, GUI rectangles
 * scaled by the screen-height coefficient, random picks from weights or from an exponential curve,
 * and small GameObject, GUIText and Vector2 extensions. The ScaleRect overloads all lead into the
 * BoolVector2 version. That version does the scaling and moves negative values to the right or top
 * edge. The centered variants call it first and then replace x or y. The ScaledRect overloads only
 * build a Rect and pass it to ScaleRect, except the four-float one, which works in screen
 * fractions. No method keeps state, and the coefficient is read again on every call.
 */
using UnityEngine;
using System.Linq;

public static class Tools
{
	public static bool IsDebugInfoEnabled = true;
	//Distance between 2D vectors
	public static float Distance2D(Vector3 a,Vector3 b)
	{
		// Drops y and measures on the x/z plane, so height differences never count: (0,5,0) and
		// (3,-2,4) are 5 apart.
		return Vector2.Distance(new Vector2(a.x,a.z),new Vector2(b.x,b.z));
	}
	//Distance between point and normal (2D)
	public static float DistanceToNormal(Vector2 pos0,Vector2 dir,Vector2 pos1)
	{
		//equation of normal
		float norm_a=Mathf.Pow(dir.x,2);
		// norm_a and norm_c are the squared components of dir, and their sum is dir's squared
		// length, the shared denominator below.
		float norm_c=Mathf.Pow(dir.y,2);

		// xd and yd are the foot of the perpendicular dropped from pos1 onto the line through pos0
		// along dir. They are written with dir's squared components, so dir need not be unit
		// length.
		float xd=(pos0.x*norm_c+pos1.x*norm_a+dir.x*dir.y*(pos1.y-pos0.y))/(norm_a+norm_c);
		float yd=(pos0.y*norm_a+pos1.y*norm_c+dir.x*dir.y*(pos1.x-pos0.x))/(norm_a+norm_c);

		Vector2 posOnNormal=new Vector2(xd,yd);

		// The result is the distance from pos0 along that line to the foot, which is the length of
		// pos1 - pos0 projected onto dir, not pos1's distance from the line. For example, pos0
		// (0,0), dir (1,0) and pos1 (3,4) give the foot (3,0) and return 3. The value is never
		// negative, so which side of pos0 the foot lies on is lost.
		return Vector2.Distance(pos0,posOnNormal);
	}
	//Distance between point and normal 2D/3D
	public static float DistanceToNormal(Vector3 pos0,Vector3 dir,Vector3 pos1)
	{
		// Projects all three vectors onto x/z like Distance2D, so the y part of dir is ignored
		// too.
		return DistanceToNormal(new Vector2(pos0.x,pos0.z),new Vector2(dir.x,dir.z),new Vector2(pos1.x,pos1.z));
	}

	/// <summary>
	/// Coefficient of current screen height to standard screen height.
	/// </summary>
	public static float ScreenHeightCoefficient
	{
		get
		{
			// Read on every access rather than cached, so every scaling helper here follows
			// changes to UISkinManager.ScreenRatio at once.
			return UISkinManager.ScreenRatio;
		}
	}

	/// <summary>
	/// Scalar multiplied by screen resolution height coefficient.
	/// </summary>
	/// <param name="scalar">Scalar value.</param>
	/// <returns>Multiplied scalar value.</returns>
	public static float ScaleScalar(float scalar)
	{
		// With a coefficient of 1.5, a 40-unit margin becomes 60 pixels.
		return scalar * ScreenHeightCoefficient;
	}

	/// <summary>
	/// Rect which has same width and height scale, which are based on current screen height proportional to standard screen height.
	/// Lower left corner is the same. If x and y value are negative, moved to right/top corner.
	/// </summary>
	/// <param name="rect">Drawing rect for GUI.</param>
	/// <returns>Rect with calculated values.</returns>
	public static Rect ScaleRect(Rect rect)
	{
		// Passing false makes negative x, y, width and height count back from the right or top
		// edge.
		return ScaleRect(rect, false);
	}

	/// <summary>
	/// Rect which has same width and height scale, which are based on current screen height proportional to standard screen height.
	/// Lower left corner is the same. If the negative parameter is false and x and y value are negative, moved to right/top corner.
	/// The same if the parameter is true, and rect.width or rect.height values are negative.
	/// </summary>
	/// <param name="rect">Drawing rect for GUI.</param>
	/// <param name="forceNegative">If set to <c>true</c> relative coordinate if negative will be calculated.</param>
	/// <returns>Rect with calculated values.</returns>
	public static Rect ScaleRect(Rect rect, bool forceNegative)
	{
		// One flag drives both axes; use the BoolVector2 overload to move one axis from the edge
		// and not the other.
		return ScaleRect(rect, new BoolVector2() { x = forceNegative, y = forceNegative });
	}

	/// <summary>
	/// Rect which has same width and height scale, which are based on current screen height proportional to standard screen height.
	/// Lower left corner is the same. If the negative parameter is false and x and y value are negative, moved to right/top corner.
	/// The same if the parameter is true, and rect.width or rect.height values are negative.
	/// </summary>
	/// <param name="rect">Drawing rect for GUI.</param>
	/// <param name="forceNegative">If set to <c>true</c> relative coordinate if negative will be calculated.</param>
	/// <returns>Rect with calculated values.</returns>
	public static Rect ScaleRect(Rect rect, BoolVector2 forceNegative)
	{
		float screenHeightCoefficient = ScreenHeightCoefficient;
		// Each value is taken in standard-height units, moved from the edge if it is negative and
		// not forced, and then multiplied by the coefficient. Moving adds the screen size in
		// standard units (Screen.width / coefficient). With a coefficient of 2 on a
		// 1600-pixel-wide screen, x = -100 becomes (-100 + 800) * 2 = 1400, which is 200 pixels
		// from the right edge, and width = -100 becomes 1400, the full width less 200.
		// forceNegative.x governs x and width, and forceNegative.y governs y and height. A forced
		// negative value is only scaled, so -100 gives -200.
		return new Rect((rect.x >= 0 || forceNegative.x ? rect.x : rect.x + Screen.width / screenHeightCoefficient) * screenHeightCoefficient,
                        (rect.y >= 0 || forceNegative.y ? rect.y : rect.y + Screen.height / screenHeightCoefficient) * screenHeightCoefficient,
                        (rect.width >= 0 || forceNegative.x ? rect.width : rect.width + Screen.width / screenHeightCoefficient) * screenHeightCoefficient,
                        (rect.height >= 0 || forceNegative.y ? rect.height : rect.height + Screen.height / screenHeightCoefficient) * screenHeightCoefficient);
	}
    /// <summary>
	/// Rect which has same width and height scale, which are based on current screen height proportional to standard screen height.
	/// Lower left corner it set on center of screen coordinate indexes like on x with center = true or on y with center = true.
	/// If the x or y value are negative, moved to right/top corner. (0;0) is in lower left screen corner.
	/// </summary>
	/// <param name="rect">Drawing rect for GUI.</param>
	/// <param name="centeredX">Will calculate rect distance from center in x coordinate.</param>
	/// <param name="centeredY">Will calculate rect distance from center in y coordinate.</param>
	/// <returns>Rect with calculated values.</returns>
	public static Rect ScaleRect(Rect rect, bool centeredX, bool centeredY)
	{
		return ScaleRect(rect, centeredX, centeredY, false);
	}
	
	
	/// <summary>
	/// Rect which has same width and height scale, which are based on current screen height proportional to standard screen height.
	/// Lower left corner it set on center of screen coordinate indexes like on x with center = true or on y with center = true.
	/// If the negative parameter is false and x and y value are negative, moved to right/top corner. (0;0) is in lower left screen corner.
	/// The same if the parameter is true, and rect.width or rect.height values are negative.
	/// </summary>
	/// <param name="rect">Drawing rect for GUI.</param>
	/// <param name="centeredX">Will calculate rect distance from center in x coordinate.</param>
	/// <param name="centeredY">Will calculate rect distance from center in y coordinate.</param>
	/// <param name="forceNegative">If set to <c>true</c> relative coordinate if negative will be calculated.</param>
	/// <returns>Rect with calculated values.</returns>
	public static Rect ScaleRect(Rect rect, bool centeredX, bool centeredY, bool forceNegative)
	{
		Rect scaleRect = ScaleRect(rect, forceNegative);
		// A centered axis ignores scaleRect's position and puts the rect's middle at the screen's
		// middle. It then shifts it by the raw rect value times the coefficient, so a negative
		// value there moves left or down and is never moved from the edge. Example: coefficient 2,
		// a 1600-pixel width, rect x 10 and width 100 give 800 - 100 + 20 = 720. Width and height
		// still come from the scaled rect, including any edge offset.
		return new Rect(centeredX ? Screen.width / 2f - (scaleRect.width / 2f) + rect.x * ScreenHeightCoefficient : scaleRect.x,
			            centeredY ? Screen.height / 2f - (scaleRect.height / 2f) + rect.y * ScreenHeightCoefficient : scaleRect.y,
			            scaleRect.width,
			            scaleRect.height);
	}
	
	//helper functions for quick creation of drawing rect scaled by height ratio between standard and custom scaled screen height
	//parameters are integers: (0,0) is in bottom left corner of screen, negative x is on the right of screen, negative y is above top border of screen
	/// <summary>
	/// Rect which has same width and height scale, which are based on current screen height proportional to standard screen height.
	/// Lower left corner is the same. Coordinates x,y,width and height are integers. If x and y value are negative, moved to right/top corner.
	/// </summary>
	/// <returns>Rect with calculated values.</returns>
	/// <param name="x">Position X.</param>
	/// <param name="y">Position Y.</param>
	/// <param name="width">Width.</param>
	/// <param name="height">Height.</param>
	public static Rect ScaledRect(int x, int y, int width, int height)
	{
		return ScaledRect(x, y, width, height, false);
	}
    
	/// <summary>
	/// Rect which has same width and height scale, which are based on current screen height proportional to standard screen height.
	/// Lower left corner is the same. Coordinates x,y,width and height are integers. If the negative parameter is false and x and y value are negative, moved to right/top corner.
	/// The same if the parameter is true, and rect.width or rect.height values are negative.
	/// </summary>
	/// <returns>Rect with calculated values.</returns>
	/// <param name="x">Position X.</param>
	/// <param name="y">Position Y.</param>
	/// <param name="width">Width.</param>
	/// <param name="height">Height.</param>
	/// <param name="forceNegative">If set to <c>true</c> relative coordinate if negative will be calculated.</param>
	public static Rect ScaledRect(int x, int y, int width, int height, bool forceNegative)
	{
		// The integers become floats here, so these overloads behave exactly like ScaleRect on the
		// same Rect.
		return ScaleRect(new Rect(x, y, width, height), forceNegative);
	}
    
	/// <summary>
	/// Rect which has same width and height scale, which are based on current screen height proportional to standard screen height.
	/// Lower left corner it set on center of screen coordinate indexes like on x with center = true or on y with center = true.
	/// Coordinates x,y,width and height are integers.
	/// If the x or y value are negative, moved to right/top corner. (0;0) is in lower left screen corner. Parameter forceNegative is false.
	/// </summary>
	/// <returns>Rect with calculated values.</returns>
	/// <param name="x">Position X.</param>
	/// <param name="y">Position Y.</param>
	/// <param name="width">Width.</param>
	/// <param name="height">Height.</param>
	/// <param name="centeredX">Will calculate rect distance from center in x coordinate.</param>
	/// <param name="centeredY">Will calculate rect distance from center in y coordinate.</param>
	public static Rect ScaledRect(int x, int y, int width, int height, bool centeredX, bool centeredY)
	{
		// forceNegative is always false here, so a negative width or height is measured back from
		// the screen edge.
		return ScaleRect(new Rect(x, y, width, height), centeredX, centeredY, false);
	}
	
	//helper functions for quick creation of drawing rect from fractions of the current screen size
	//parameters are floats relative to current screen size: (0,0) is in bottom left corner of screen
	/// <summary>
	/// Rect whose position and size are the given fractions of the current screen width and height, rounded up.
	/// Coordinates x,y,width and height are stored in float.
	/// </summary>
	/// <returns>Rect with calculated values.</returns>
	/// <param name="x">Position X.</param>
	/// <param name="y">Position Y.</param>
	/// <param name="width">Width.</param>
	/// <param name="height">Height.</param>
	public static Rect ScaledRect(float x, float y, float width, float height)
	{
		// Unlike the other overloads, this one ignores the screen-height coefficient. Each
		// argument is a fraction of the current screen size, rounded up to a whole pixel: x 0.25
		// on a 1920-pixel width gives 480, and width 0.333 on 1024 gives 341 (from 340.992).
		return new Rect(Mathf.CeilToInt(x * Screen.width), Mathf.CeilToInt(y * Screen.height), Mathf.CeilToInt(width * Screen.width), Mathf.CeilToInt(height * Screen.height));
	}
	
	/// <summary>
	/// Rect which has same width and height scale, which are based on current screen height proportional to standard screen height.
	/// Lower left corner it set on center of screen coordinate indexes like on x with center = true or on y with center = true. Coordinates x,y,width and height are stored in float.
	/// If the x or y value are negative, moved to right/top corner. (0;0) is in lower left screen corner.
	/// </summary>
	/// <returns>Rect with calculated values.</returns>
	/// <param name="x">Position X.</param>
	/// <param name="y">Position Y.</param>
	/// <param name="width">Width.</param>
	/// <param name="height">Height.</param>
	/// <param name="centeredX">Will calculate rect distance from center in x coordinate.</param>
	/// <param name="centeredY">Will calculate rect distance from center in y coordinate.</param>
	public static Rect ScaledRect(float x, float y, float width, float height, bool centeredX, bool centeredY)
	{
		// These floats share a signature shape with the fractional overload above, but here they
		// are standard-height units passed to ScaleRect, not screen fractions.
		return ScaleRect(new Rect(x, y, width, height), centeredX, centeredY, false);
	}
	
	/// <summary>
	/// Rect which has same width and height scale, which are based on current screen height proportional to standard screen height.
	/// Lower left corner it set on center of screen coordinate indexes like on x with center = true or on y with center = true.
	/// Coordinates x,y,width and height are stored in float.
	/// If the negative parameter is false and x and y value are negative, moved to right/top corner. (0;0) is in lower left screen corner.
	/// The same if the parameter is true, and rect.width or rect.height values are negative.
	/// </summary>
	/// <returns>Rect with calculated values.</returns>
	/// <param name="x">Position X.</param>
	/// <param name="y">Position Y.</param>
	/// <param name="width">Width.</param>
	/// <param name="height">Height.</param>
	/// <param name="centeredX">Will calculate rect distance from center in x coordinate.</param>
	/// <param name="centeredY">Will calculate rect distance from center in y coordinate.</param>
	/// <param name="forceNegative">If set to <c>true</c> relative coordinate if negative will be calculated.</param>
	public static Rect ScaledRect(float x, float y, float width, float height, bool centeredX, bool centeredY, bool forceNegative)
	{
		return ScaleRect(new Rect(x, y, width, height), centeredX, centeredY, forceNegative);
	}
	
	/// <summary>
	/// Rect which has same width and height scale, which are based on current screen height proportional to standard screen height.
	/// Lower left corner is the same. Coordinates x,y,width and height are stored in float.
	/// If forceRetina is false and x and y value are negative, moved to right/top corner.
	/// </summary>
	/// <returns>Rect with calculated values.</returns>
	/// <param name="x">Position X.</param>
	/// <param name="y">Position Y.</param>
	/// <param name="width">Width.</param>
	/// <param name="height">Height.</param>
	/// <param name="forceRetina">If set to <c>true</c> relative coordinate if negative will be calculated.</param>
	public static Rect ScaledRect(float x, float y, float width, float height, bool forceRetina)
	{
		return ScaleRect(new Rect(x, y, width, height), forceRetina);
	}
	
	/// <summary>
	/// Generation of random index of float value
	/// based on the probabilities array values at corresponding index.
	/// </summary>
	/// <returns>
	/// Array index, or -1 if the array is null.
	/// </returns>
	/// <param name='probabilities'>
	/// Probabilities for generation of generated index.
	/// </param>
	public static int IntFromProbabilities(float[] probabilities)
	{
		if(probabilities != null)
		{
			// Dividing by this sum below lets the weights have any positive total instead of
			// summing to 1.
			float sum = probabilities.Sum();
			// Random.value lies between 0 and 1 inclusive.
			float value = Random.value;
			float i=0;
			for(int j=0; j!=probabilities.Length; j++)
			{
				// i is the running share of the total, and the first index whose cumulative share
				// reaches value wins. Weights {1, 3} give shares 0.25 and 1.0, so a value of 0.6
				// returns 1 and a value of 0.2 returns 0. Each index is picked in proportion to
				// its weight.
				i+=probabilities[j]/sum;
				if(i>=value)
				{
					return j;
				}
			}
		}
		// Also reached for an empty array, where the loop never runs.
		return -1;
	}

	/// <summary>
	/// Random boolean with 50% probability value to be true.
	/// </summary>
	/// <value>Boolean.</value>
	public static bool RandomBool
	{
		get
		{
			return Random.value < 0.5f;
		}
	}

	/// <summary>
	/// Exponential random number generation.
	/// </summary>
	/// <returns>The exponential random value.</returns>
	/// <param name="intensity">different values yield different distribution.</param>
	public static float RandomExp(float intensity)
	{
		// With a positive intensity k, the uniform sample u in [0,1] maps to 1 - e^(-k·u). This
		// rises from 0 to 1 - e^(-k) and bends so that larger results are more common. k = 2 caps
		// results near 0.865, and u = 0.5 gives about 0.632. The result never reaches 1, and for
		// small k it is close to a uniform value between 0 and k.
		return 1f - Mathf.Exp(- intensity * Random.value);
	}
	
	/// <summary>
	/// Exponential random number generation multiplied by the given value.
	/// </summary>
	/// <returns>The exponential random value.</returns>
	/// <param name="intensity">different values yield different distribution.</param>
	/// <param name="avrValue">Multiplier of the random value.</param>
	public static float RandomExp(float intensity, float avrValue)
	{
		// The product stays below avrValue and reaches at most avrValue · (1 - e^(-intensity)).
		return RandomExp(intensity) * avrValue;
	}
	
	/// <summary>
	/// Exponential random number generation mapped onto the range from minValue to maxValue.
	/// </summary>
	/// <returns>The exponential random value.</returns>
	/// <param name="intensity">different values yield different distribution.</param>
	/// <param name="minValue">The minimum value of the range.</param>
	/// <param name="maxValue">The maximum value of the range.</param>
	public static float RandomExp(float intensity, float minValue, float maxValue)
	{
		// The same cap applies inside the range: intensity 2 with min 10 and max 20 gives values
		// from 10 up to about 18.65, never 20.
		return minValue + RandomExp(intensity) * (maxValue - minValue);
	}

	/// <summary>
	/// Sets the animation speed so that the named clip lasts the given time.
	/// </summary>
	/// <param name="animation">Animation.</param>
	/// <param name="name">Name.</param>
	/// <param name="time">Time.</param>
	public static void SetAnimationDuration(Animation animation, string name, float time)
	{
		AnimationState state = animation[name];
		// Speed is clip length over the wanted time: a 2-second clip with time 0.5 plays at speed
		// 4, and time 4 gives 0.5.
		state.speed = state.length / time;
	}

	//component-wise multiplication of two scales
	private static Vector3 AddScales(Vector3 scale1, Vector3 scale2)
	{
		// GetScaledMeshSize chains scales up the hierarchy through this, so the components must be
		// multiplied, not added.
		return new Vector3(scale1.x * scale2.x, scale1.y * scale2.y, scale1.z * scale2.z);
	}

	/// <summary>
	/// Extension function for GameObject class.
	/// Gets the mesh (searches children recursively).
	/// </summary>
	/// <returns>The mesh.</returns>
	/// <param name="gObj">This (extended) object.</param>
	public static MeshFilter GetMesh(this GameObject gObj)
	{
		// Only children are searched, so gObj's own MeshFilter is never checked. The search is
		// depth-first: each child is tested, then its descendants, before the next sibling, and
		// the first hit in that order is returned.
		foreach (Transform transform in gObj.transform)
		{
			MeshFilter meshFilter = transform.GetComponent<MeshFilter>();
			if(meshFilter != null)
			{
				return meshFilter;
			}
			else
			{
				if(transform.childCount>0)
				{
					meshFilter = GetMesh(transform.gameObject);
					if(meshFilter != null)
					{
						return meshFilter;
					}
				}
			}
		}
		// Null when no descendant has a MeshFilter.
		return null;
	}

	/// <summary>
	/// Extension function for GameObject class.
	/// Gets the scaled mesh size.
	/// </summary>
	/// <returns>The scaled mesh size.</returns>
	/// <param name="gObj">This (extended) object.</param>
	public static Vector3 GetScaledMeshSize(this GameObject gObj)
	{
		// The object's own MeshFilter first, then its descendants'; without any mesh the size is zero.
		MeshFilter meshFilter = gObj.GetComponent<MeshFilter>();
		if(meshFilter == null)
		{
			meshFilter = GetMesh(gObj);
		}
		if(meshFilter == null)
		{
			return Vector3.zero;
		}
		// Starts from the mesh's local bounds size, before any transform scaling.
		Vector3 meshSize = meshFilter.mesh.bounds.size;
		for(Transform transform = meshFilter.transform;transform != null;transform = transform.parent)
		{
			// Multiplies in the localScale of the MeshFilter's transform and of every ancestor up
			// to the root. Example: bounds 1×2×1, own scale 2 and parent scale 3 give 6×12×6.
			meshSize = AddScales(meshSize, transform.localScale);
		}
		return meshSize;
	}
	
	/// <summary>
	/// Extension function for GUIText class.
	/// Set the font.
	/// </summary>
	/// <param name="guiText">This (extended) object.</param>
	/// <param name="font">Font.</param>
	public static void SetFont(this GUIText guiText, Font font)
	{
		guiText.font = font;
		// The material is switched together with the font, so the text renders with that font's
		// own material.
		guiText.material = font.material;
	}

	/// <summary>
	/// Extension function for Vector2 class.
	/// </summary>
	/// <param name="point">This (extended) object or coordinate point.</param>
	/// <param name="rect">rectangle.</param>
	/// <returns>True or false if the point is within the rectangle.</returns>
	public static bool IsInsideRect(this Vector2 point, Rect rect)
	{
		// All four edges are inclusive, so a point lying exactly on the border counts as inside.
		return point.x >= rect.x && point.x <= rect.x + rect.width && point.y >= rect.y && point.y <= rect.y + rect.height;
	}

	/// <summary>
	/// Assertion hook; does nothing in this build.
	/// </summary>
	/// <param name="expression">Expression.</param>
	/// <param name="msgLabel">Exception message.</param>
	/// <param name="c">Component over which the exception occurs.</param>
	public static void Assert(bool expression, string msgLabel="", UnityEngine.Object c=null)
	{
	}

	/// <summary>
	/// Extension function.
	/// Asserts the equals.
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="other">Other.</param>
	/// <param name="msgLabel">Message label.</param>
	/// <param name="c">C.</param>
	public static void AssertEquals(this System.Object obj, System.Object other, string msgLabel="", UnityEngine.Object c=null)
	{
		// Both sides are typed System.Object, so == compares references. Two boxed equal numbers,
		// or two separately built equal strings, compare as unequal.
		Assert(obj==other,"AssertEquals "+msgLabel,c);
	}

	/// <summary>
	/// Extension function.
	/// Asserts the not equals.
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="other">Other.</param>
	/// <param name="msgLabel">Message label.</param>
	/// <param name="c">C.</param>
	public static void AssertNotEquals(this System.Object obj, System.Object other, string msgLabel="", UnityEngine.Object c=null)
	{
		Assert(obj!=other,"AssertNotEquals "+msgLabel,c);
	}

    /// <summary>
    /// Per-axis flags for ScaleRect: x controls x and width, and y controls y and height. True
    /// keeps a negative value as it is instead of measuring it back from the right or top edge.
    /// </summary>
    public class BoolVector2
	{
		public bool x;
		public bool y;
	}
}
