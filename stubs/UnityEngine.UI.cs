// Stand-in for Unity's UI module (UnityEngine.UI): plain, for running the game's scripts on .NET. Components keep
// what they are given; nothing is drawn. The host "clicks" a button with button.onClick.Invoke() or EngineHost.Click.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI {
	public class UIBehaviour : MonoBehaviour {
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	[RequireComponent(typeof(RectTransform))]
	public class Graphic : UIBehaviour {
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] Material m_Material;
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public Material material { get { return m_Material; } set { m_Material = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public virtual void SetNativeSize() { }
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic {
		[SerializeField] string m_Text;
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public class Image : MaskableGraphic {
		[SerializeField] float m_FillAmount = 1;
		public Sprite sprite;
		public bool preserveAspect;
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		// Size of the sprite at 100 pixels per unit, as a canvas of reference 100 gives it.
		public override void SetNativeSize() { if (sprite) rectTransform.sizeDelta = sprite.rect.size * (100f / sprite.pixelsPerUnit); }
	}

	[RequireComponent(typeof(RectTransform))]
	public class Selectable : UIBehaviour {
		[SerializeField] bool m_Interactable = true;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
	}

	public class Button : Selectable {
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}

	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour {
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		public RectTransform content;
		[SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
		public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
	}

	public struct UIVertex {
		public Vector3 position;
		public Color32 color;
	}

	public abstract class BaseVertexEffect : UIBehaviour {
		public abstract void ModifyVertices(List<UIVertex> verts);
	}

	// Puts a copy of each vertex, moved by effectDistance and coloured effectColor, before the originals.
	public class Shadow : BaseVertexEffect {
		public Color effectColor = new Color(0, 0, 0, .5f);
		public Vector2 effectDistance = new Vector2(1, -1);
		public override void ModifyVertices(List<UIVertex> verts) {
			if (!IsActive()) return;
			var shadows = new List<UIVertex>();
			foreach (var v in verts) {
				var s = v;
				s.position += (Vector3)effectDistance;
				s.color = effectColor;
				shadows.Add(s);
			}
			verts.InsertRange(0, shadows);
		}
	}
}
