/*
 * Renders the attached camera into a screen-sized or downsampled HDR render texture and hands it,
 * with a material built from shader, to an optional RawImage. Two colours come from a 256-entry
 * table sampled from gradient, or from the first row of gradientTexture, taken at gradIndex and at
 * gradIndex plus gradientSpread, wrapping past 1. While playing and not touched, gradIndex
 * advances by gradientSpeed per second. LateUpdate calls CreateResources every frame so size or
 * shader changes apply, and Instance returns the most recently enabled renderer.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class BlobRenderer : MonoBehaviour {
	public Shader shader;

	public Gradient gradient;
	public bool randomizeGradient = true;
	public bool useGradient = true;
	public Texture2D gradientTexture;
	public float gradientSpeed;
	public float gradientSpread;

	public float edgeThreshold;
	public float blobThreshold;
	public float blobScale;

	public Downsample downsample = Downsample.Quarter;

	public RawImage targetImage;

	private Camera camera;
	private RenderTexture texture;
	private Material material;
	private Color[] gradientColors = new Color[256];
	private float gradIndex;
	private static BlobRenderer _instance;
	
	public static BlobRenderer Instance
	{
		get{
			return _instance;
		}
	}
	
	void OnEnable(){
		_instance = this;
		CreateResources();
		SampleGradient();
		if (randomizeGradient) gradIndex = Random.value;
	}

	void OnDestroy(){
		DestroyResources();
	}
	
	void DestroyResources(){
		DestroyImmediate(material);
		DestroyImmediate(texture);
	}
	
	void SampleGradient(){
		if (useGradient) {
			gradientColors = new Color[256];
			for (int i=0;i<gradientColors.Length;i++){
				gradientColors[i] = gradient.Evaluate((float)i / (gradientColors.Length - 1) );
			}
		}else{
			gradientColors = gradientTexture.GetPixels(0,0,gradientTexture.width,1);
		}
	}
	
	/// <summary>
	/// Blends neighbouring table entries; with 256 entries t=0.5 maps to 127.5, mixing entries 127
	/// and 128 equally. t must lie in 0..1 or the index falls outside the table.
	/// </summary>
	Color GradientEval(float t){
		t *= gradientColors.Length - 1;
		int iTop = Mathf.FloorToInt(t);
		int iBot = Mathf.CeilToInt(t);
		return Color.Lerp(gradientColors[iTop],gradientColors[iBot],t - iTop);
	}
	
	void CreateResources(){
		camera = GetComponent<Camera>();

		if (material == null || (material.shader != shader && shader != null) ){
			DestroyImmediate(material);
			material = new Material(shader);
		}
			
		int w = Screen.width;
		int h = Screen.height;

		if (downsample == Downsample.Quarter) {
			w/=4;
			h/=4;
		}else if (downsample == Downsample.Half){
			w/=2;
			h/=2;
		}

		// With Quarter, a screen under 4 pixels wide or tall gives zero size; the old texture and
		// camera target then stay as they were.
		if (w==0||h==0) return;

		if( texture == null || texture.width != w || texture.height != h){
			DestroyImmediate(texture);
			texture = new RenderTexture(w,h,24,RenderTextureFormat.DefaultHDR);
		}

		camera.targetTexture = texture;
		camera.aspect = (float)w / h;
	}

	public Color gradientColor{
		get{
			// Half a spread ahead of gradIndex, so between the two shader colours, wrapping once
			// past 1.
			float t = gradIndex + gradientSpread / 2;
			if (t>1) t--;
			return GradientEval(t);
		}
	}

	public void LateUpdate(){
		CreateResources();

		if (Application.isPlaying && !TouchSensor.Instance.isTouching){
			gradIndex = ( gradIndex + gradientSpeed * Time.deltaTime );
			if (gradIndex > 1f) gradIndex--;
		}

		float t1 = gradIndex;

		float t2 = gradIndex + gradientSpread;
		if (t2 > 1f) t2--;
			
		if (material){
			material.SetColor("_Color", GradientEval(t1) );
			material.SetColor("_Bottom", GradientEval(t2) );
			material.SetVector("_Threshold", new Vector4( - blobThreshold * blobScale, -edgeThreshold * blobScale,0,0) );

			material.SetFloat("_Scale", blobScale);

			if (texture){
				material.SetTexture("_MainTex", texture);
				
				if (targetImage){
					targetImage.material = material;
					targetImage.texture = texture;
				}
			}
		}
	}
}
