using System.Collections.Generic;
using UnityEngine;

// Runs one weather scenario at a time for ScenarioTime seconds, then blends into another.
public class WeatherController : MonoBehaviour {
	public List<BasicWeatherScenario> Scenarios;
	public Renderer Sky;
	public MyRainScript Rain;
	public Lighting Lighting;
	public DayNightController DayNight;
	public float ScenarioTime;
	int current;

	// The first scenario starts at once.
	public void Init(){
		foreach (var scenario in Scenarios){
			scenario.Init(Sky, Rain, Lighting, DayNight);
			scenario.EndScenarioEvent += NextScenario;
		}
		current = 0;
		Scenarios[current].HardStartScenario(ScenarioTime);
	}
	// Any scenario but the one that ended, when there is another.
	void NextScenario(){
		if (Scenarios.Count > 1){
			int next = Random.Range(0, Scenarios.Count - 1);
			current = next < current ? next : next + 1;
		}
		Scenarios[current].StartScenario(ScenarioTime);
	}
}
