/*
 * Module starter asset that reports no asset bundles: GetModuleAssetBundles returns null for every
 * app, exercise and parameter set.
 */
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Modulario;
using Boomlagoon.JSON;
using UnityEngine;

namespace math.Scripts.TasksManagers {
	[CreateAssetMenu(fileName = "ModuleStarter", menuName = "Modulario/Create ModuleStarter", order = 0)]
	public class ModuleStarter : ModuleStarterBase {

		public override List<string> GetModuleAssetBundles(string appName, string exerciseName, JSONObject parameters) {
			return null;
		}
	}
}
