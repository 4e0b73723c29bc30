using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests {
	static void Run(float seconds) {
		for (int i = 0; i < seconds * 60; i++) Engine.Frame(1 / 60f);
	}

	[Fact]
	public void InterfaceSizesSettingsAndTextures() {
		Screen.width = 1280;
		Screen.height = 640;
		Interface.Reinit();
		Assert.Equal(80, Interface.defaultButtonSizeX);
		Assert.Equal(0, Interface.bannerSizeY);
		Assert.False(Interface.BannerShow);
		Assert.Equal("com.example.sniper", Interface.BundleID);
		Assert.Equal("scope", Interface.GetTexture("scope").name);
		Application.platform = RuntimePlatform.IPhonePlayer;
		Assert.False(Interface.IsClosable());
		Application.platform = RuntimePlatform.LinuxPlayer;
	}

	[Fact]
	public void TrajectorySpheresFollowAMovingTarget() {
		GameObject target = new GameObject("target");
		target.transform.position = new Vector3(10, 0, 0);
		GameObject mover = new GameObject("spline");
		SplineMove spline = mover.AddComponent<SplineMove>();
		spline.target = target.transform;
		spline.SpheresCount = 5;
		spline.displayPreview = true;
		spline.spherePrefab = new GameObject("sphere");
		Engine.LoadLevel(1, mover, target);
		Run(0.1f);
		target.transform.position = new Vector3(20, 0, 0);
		Run(0.1f);
		Vector3[] places = GameObject.FindObjectsOfType(typeof(Transform)).Cast<Transform>()
			.Where(t => t.gameObject.name == "sphere(Clone)").Select(t => t.position).ToArray();
		Assert.Equal(5, places.Length);
		for (int i = 0; i < 5; i++) Assert.Equal(spline.curve.GetPoint(i / 5f), places[i]);
		Assert.Equal(new Vector3(10, 10, 0), spline.curve.b);
	}
}
