// Stand-in for NGUI's UITexture: holds its texture, material and shader.
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMat;
	[SerializeField] Shader mShader;

	public override Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; MarkAsChanged(); }
	}

	// As in NGUI, a texture without a material gets one made from its shader on first use.
	public override Material material
	{
		get
		{
			if (mMat == null)
			{
				mMat = new Material(shader);
			}
			return mMat;
		}
		set { mMat = value; MarkAsChanged(); }
	}

	public Shader shader
	{
		get
		{
			if (mShader == null)
			{
				mShader = Shader.Find("Unlit/Texture");
			}
			return mShader;
		}
		set
		{
			mShader = value;
			if (mMat != null)
			{
				mMat.shader = value;
			}
			MarkAsChanged();
		}
	}

	// The texture's own size, as NGUI's pixel-perfect sizing does.
	public override void MakePixelPerfect()
	{
		if (mTexture != null)
		{
			mWidth = mTexture.width;
			mHeight = mTexture.height;
			MarkAsChanged();
		}
	}
}
