using UnityEngine;
using System.Collections;

[System.Serializable]
public class SpriteUV {
	public Rect m_rect;
}

[AddComponentMenu("GUI/Sprite")]
public class Sprite : MonoBehaviour {
	public SpriteUV m_spriteUV;
	public float m_topBorder;
	public float m_bottomBorder;

	public SpriteUV GetSpriteUV() {
		return m_spriteUV;
	}

	public void SetSpriteUV(SpriteUV uv) {
		m_spriteUV = uv;
		SyncWithAtlas();
	}

	public void SyncWithAtlas() {
		renderer.enabled = m_spriteUV != null;
		if(m_spriteUV != null) {
			Rect r = m_spriteUV.m_rect;
			renderer.material.mainTextureOffset = new Vector2(r.x, r.y + r.height * m_bottomBorder);
			renderer.material.mainTextureScale = new Vector2(r.width, r.height * (1f - m_topBorder - m_bottomBorder));
		}
	}

	public void FadeToSpriteUV(SpriteUV uv, float seconds) {
		StopAllCoroutines();
		StartCoroutine(Fade(uv, seconds));
	}

	protected IEnumerator Fade(SpriteUV uv, float seconds) {
		Material mat = renderer.material;
		Color c = mat.color;
		for(float t = 0f; m_spriteUV != null && t < seconds; t += Time.deltaTime) {
			c.a = 1f - t / seconds;
			mat.color = c;
			yield return null;
		}
		SetSpriteUV(uv);
		for(float t = 0f; t < seconds; t += Time.deltaTime) {
			c.a = t / seconds;
			mat.color = c;
			yield return null;
		}
		c.a = 1f;
		mat.color = c;
	}
}
