/*
 * Extension methods that build GoKit tweens. There are alpha fades for SpriteRenderer, tk2dSprite
 * and TextMesh Pro objects, a fade on a material's _FaceColor, and a path follow for a Transform.
 * Each fade keeps the RGB read from the target when the tween is built; only the alpha goal
 * changes. The GoTween is returned to the caller.
 */
using UnityEngine;

namespace MelriRia {
			/// <summary>
			/// Easily change the alpha value of a color, duration is taken into consideration.
			/// </summary>
			/// <returns>The fade.</returns>
			/// <param name="target">Target.</param>
			/// <param name="duration">Duration. How long will it take to do the tweening/fading </param>
			/// <param name="alpha">Alpha.</param>
		
	public static class GoKitExtensions {

		public static GoTween Fade( this SpriteRenderer target, float duration, float alpha )
		{
			var config = new GoTweenConfig();
			// Linear easing is set only here and in FadeUUShader. The tk2dSprite and TextMesh Pro
			// overloads keep the config's default ease.
			config.setEaseType(GoEaseType.Linear);
			var prop = new ColorTweenProperty( "color", new Color(target.color.r, target.color.g, target.color.b, alpha), false );
			config.addTweenProperty( prop );

			return new GoTween( target, duration, config );
		}

		public static GoTween FadeUUShader( this SpriteRenderer target, float duration, float alpha )
		{
			Color newColor = new Color(target.color.r, target.color.g, target.color.b, alpha);
			// Takes its RGB from the renderer's color, not from the material's current _FaceColor.
			var tween = target.material.colorTo(duration, newColor , "_FaceColor");
			tween.easeType = GoEaseType.Linear;
			return tween;
		}

		public static GoTween Fade( this tk2dSprite target, float duration, float alpha)
		{
			var prop = new ColorTweenProperty( "color", new Color(target.color.r, target.color.g, target.color.b, alpha), false );
			var config = new GoTweenConfig();
			config.addTweenProperty( prop );

			return new GoTween( target, duration, config );
		}

		public static GoTween Fade (this TMPro.TextMeshPro target, float duration, float alpha) {
			var prop = new ColorTweenProperty( "color", new Color(target.color.r, target.color.g, target.color.b, alpha), false );
			var config = new GoTweenConfig().addTweenProperty(prop);
			return new GoTween( target, duration, config );
		}


		public static GoTween FollowPath( this Transform target, float duration, GoSpline path )
		{
			// Uses GoLookAtType.None, so no look-at orientation is applied while the target
			// follows the spline.
			PositionPathTweenProperty pathProp = new PositionPathTweenProperty(path, false, false, GoLookAtType.None, null );
			
			var config = new GoTweenConfig().addTweenProperty( pathProp );
			return new GoTween( target, duration, config );
		}

	}
}
