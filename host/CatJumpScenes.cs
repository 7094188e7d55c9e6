// The cat-jump menu scenes and the prefabs their forms instantiate.
using System;
using UnityEngine;

namespace Host
{
	public static partial class Games
	{
		// A menu scene: the camera (with GameCanvas, whose Update quits on the Escape key; its Start
		// runs before CameraManager's, which sets the view), FormManager2, and the form it starts.
		static void MenuScene(string scene, string formName, Type form)
		{
			EngineHost.Scenes[scene] = () =>
			{
				MainCamera(typeof(GameCanvas));
				new GameObject("FormManager", typeof(FormManager2));
				new GameObject(formName, form);
			};
		}

		static GameObject Button(string name)
		{
			return new GameObject(name, typeof(SpriteRenderer), typeof(SpriteButton), typeof(BoxCollider2D));
		}

		static void CatJumpMenus()
		{
			// A window draws its scroll lists (manual, purchase history) with the prefab's GUI skin.
			EngineHost.Prefabs["Prefabs/DrawObj/DrawObj"] = () => { var g = new GameObject("DrawObj", typeof(SubForm2)); g.GetComponent<SubForm2>().gui_skin = new GUISkin(); return g; };
			EngineHost.Prefabs["Prefabs/DrawObj/DrawObjSprite"] = () => new GameObject("DrawObjSprite", typeof(SpriteRenderer));
			EngineHost.Prefabs["Prefabs/DrawObj/DrawObjText"] = () => new GameObject("DrawObjText", typeof(GUIText));
			EngineHost.Prefabs["Prefabs/DrawObj/NumberObj"] = () => new GameObject("NumberObj", typeof(SpriteRenderer), typeof(NumberObj));
			EngineHost.Prefabs["Prefabs/DrawObj/NumberObj2"] = () => new GameObject("NumberObj2", typeof(SpriteRenderer));
			foreach (string path in SubForm2.SPRITEBUTTON_PREFABS_PATH)
				EngineHost.Prefabs[path] = () => Button(path.Substring(path.LastIndexOf('/') + 1));
			MenuScene("Title", "TitleForm", typeof(TitleForm2));
			MenuScene("Area", "AreaForm", typeof(AreaForm));
			MenuScene("Stage", "StageForm", typeof(StageForm));
			MenuScene("Shop", "ShopForm", typeof(ShopForm));
			CatJumpGameScenes();
		}
	}
}
