/*
 * Switches a TextMeshPro label between its own gradient and a flat colour. Awake saves the
 * starting gradient. ChangeColorToDisabledBet paints all four corners and the outline with color,
 * and RevertColorToEnabledBet restores the saved gradient with a white outline.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;

namespace MelriRia
{
	public class RedGradTMPLabelFontChanger : MonoBehaviour, ILabelFontChanger
	{
		private VertexGradient vertexGradient;

		public Color color = Color.red;

		/// <summary>
		/// Revert uses this fixed white, not the label's starting outline colour.
		/// </summary>
		private Color outlineTextColor = Color.white;

		private void Awake()
		{
			this.vertexGradient = base.GetComponent<TextMeshPro>().colorGradient;
		}

		public void ChangeColorToDisabledBet()
		{
			VertexGradient colorGradient = default(VertexGradient);
			colorGradient.topLeft = this.color;
			colorGradient.topRight = this.color;
			colorGradient.bottomLeft = this.color;
			colorGradient.bottomRight = this.color;
			base.GetComponent<TextMeshPro>().colorGradient = colorGradient;
			base.GetComponent<TextMeshPro>().outlineColor = this.color;
		}

		public void RevertColorToEnabledBet()
		{
			base.GetComponent<TextMeshPro>().colorGradient = this.vertexGradient;
			base.GetComponent<TextMeshPro>().outlineColor = this.outlineTextColor;
		}
	}
}
