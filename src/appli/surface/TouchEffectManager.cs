/*
 * Keeps the live touch effects for all surfaces, plus a pool of effect objects for reuse.
 * addEffect takes a pooled effect that is not currently live, or grows the pool, then initializes
 * it and makes it live. frame advances each effect and drops expired ones, and the remove methods
 * drop effects by surface, kind or component. Removed effects stay in the pool, so later adds
 * reuse their objects.
 */
using System;
using System.Collections.Generic;
using mySystem.surface;
using mySystem.ui;
using mySystem.util;

namespace appli.surface
{
	public class TouchEffectManager
	{
		protected static TouchEffectManager instance_;

		public List<TouchEffect> effects = new List<TouchEffect> ();
		private List<TouchEffect> effectsBuffer_ = new List<TouchEffect> ();


		private TouchEffectManager ()
		{
		}

		public static TouchEffectManager getInstance ()
		{
			if (instance_ != null) {
				return instance_;
			}

			instance_ = new TouchEffectManager ();

			return instance_;
		}

		public void add (TouchEffect effect)
		{
			effects.Add (effect);
		}

		public void frame ()
		{
			// Looping backward lets RemoveAt run inside the loop without skipping the element
			// after a removed one.
			for (int i = effects.Count - 1; i >= 0; i--) {
				Boolean r = effects [i].frame ();
				if (r) {
					effects.RemoveAt(i);
				}
			}
		}

		public void draw (Graphics g)
		{
			for (int i = 0; i < effects.Count; i++) {
				try {
					// An exception from one effect is logged when Config.PRINT is set and does not
					// stop the remaining effects from drawing.
					effects [i].draw (g);
				} catch (Exception e) {
					if (mySystem.common.Config.PRINT) {
						Log.println (e);
					}
				}
			}
		}

		public void clear ()
		{
			for (int i = effects.Count - 1; i >= 0; i--) {
				removeEffect (i);
			}
			effects.Clear ();
		}

		public void removeEffect (TouchEffect effect)
		{
			effects.Remove (effect);
		}

		public void removeEffect (int index)
		{
			effects.RemoveAt (index);
		}

		public void removeSurface (SurfaceBase surface)
		{
			for (int i = effects.Count - 1; i >= 0; i--) {
				if (effects [i].surface_ == surface) {
					removeEffect (i);
				}
			}
		}

		public void removeId (int id)
		{
			for (int i = effects.Count - 1; i >= 0; i--) {
				if (effects [i].id_ == id) {
					removeEffect (i);
				}
			}
		}

		public void removeComponentId (SurfaceBase surface, int componentId)
		{
			for (int i = effects.Count - 1; i >= 0; i--) {
				TouchEffect e = effects [i];
				// TouchComponent.getId derives the component id from the key stored at init.
				if (e.surface_ == surface && TouchComponent.getId (e.key_) == componentId) {
					removeEffect (i);
				}
			}
		}

		public void removeComponentKey (SurfaceBase surface, long componentKey)
		{
			for (int i = effects.Count - 1; i >= 0; i--) {
				TouchEffect e = effects [i];
				if (e.surface_ == surface && e.key_ == componentKey) {
					removeEffect (i);
				}
			}
		}

		public TouchEffect addEffect (SurfaceBase surface, int id, float x, float y, TouchComponent component)
		{
			return this.addEffect (surface, id, x, y, component, null);
		}

		public TouchEffect addEffect (SurfaceBase surface, int id, float x, float y,
		                              TouchComponent component, object arg)
		{
			TouchEffect effect = null;

			// A pooled effect is free when it is not in the live list. Contains scans that list
			// for each pool entry, so the cost grows with both sizes.
			for (int i = 0; i < effectsBuffer_.Count; i++) {
				TouchEffect e = effectsBuffer_ [i];
				if (effects.Contains (e)) {
					continue;
				}

				effect = e;
				break;
			}

			if (effect == null) {
				// The pool only grows; nothing here ever removes from effectsBuffer_.
				effectsBuffer_.Add (effect = new TouchEffect ());
			}
			effect.init (surface, id, x, y, component, arg);
			add (effect);

			return effect;
		}
	}
}
