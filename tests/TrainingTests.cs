/*
 * Tests the evolutionary trainers and their optimisers. GAXMLUpdater and GANeuralNetUpdate each
 * train cars on a course whose one checkpoint is also the goal, then write results that
 * FileIOUtility reads back. GA and PSO are also driven step by step on Peak, which is highest, at
 * 0, at (0.5, -0.25). Evolve starts GAXMLUpdater through a sequence that runs on scene load, and
 * fixed random seeds make each run repeat.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrainingTests {
	class Peak : FitnessFunction {
		/// <summary>
		/// Negative squared distance from (0.5, -0.25). For example, (0, 0) gives -(0.25 + 0.0625)
		/// = -0.3125.
		/// </summary>
		public float getFitness(float[] p) => -((p[0] - 0.5f) * (p[0] - 0.5f) + (p[1] + 0.25f) * (p[1] + 0.25f));
	}

	// The course: a start point and one checkpoint that is the goal; the prefab car is kept out of the scene.
	static GameObject Course<T>(float checkpointZ) where T : CarController {
		var checkpoint = World.Box(checkpointZ).gameObject.AddComponent<CheckPointGA>();
		checkpoint.code = 1;
		checkpoint.bonus = 100;
		checkpoint.isGoal = true;
		var prefab = World.Car<T>("Trainee");
		prefab.enginePower = 5;
		Engine.Keep(prefab.gameObject);
		return prefab.gameObject;
	}

	static GAXMLUpdater Evolve(int generations, string preset) {
		GAXMLUpdater updater = null;
		// updater is assigned inside the builder, which runs when World.Play loads the scene, so
		// it is set only after this call.
		World.Play(g => new GameEvent[] {
			updater = g.AddComponent<GAXMLUpdater>().Set(u => {
				u.prefab = Course<XMLControllerFunction>(3);
				u.prefab.GetComponent<XMLControllerFunction>().stepFrame = 100;
				u.startpoint = World.Add<Transform>("start");
				u.numParent = 8; u.numOffspring = 8; u.numGeneration = generations; u.numPerGene = 2;
				u.MutateMass = 1; u.previousFitness = 30; u.preset = preset;
			}) });
		Engine.Run(60);
		return updater;
	}

	[Fact]
	public void EvolvedControlsAreSavedAndStartTheNextRunFromTheFile() {
		Utility.setRandomSeed(5);
		// One generation must finish and save controls. A fresh car loading that text must then
		// reach checkpoint 1 within 30 runs.
		Assert.True(Evolve(1, "").getComplete());
		string saved = FileIOUtility.ReadText(FileIOUtility.getReadFilePath());
		XMLControllerFunction replay = null;
		World.Load(() => {
			Course<XMLControllerFunction>(3);
			replay = World.Car<XMLControllerFunction>("replay");
			replay.enginePower = 5;
			replay.stepFrame = 100;
			replay.Load(saved);
		});
		Engine.Run(30);
		Assert.Equal(1, replay.getCheckedPoint());
		// With no generations and the "filechoose" preset, the run must complete and leave the
		// saved file unchanged.
		Assert.True(Evolve(0, "filechoose").getComplete());
		Assert.Equal(saved, FileIOUtility.ReadText(FileIOUtility.getReadFilePath()));
	}

	[Fact]
	public void NeuralNetTrainingScoresCheckpointsAndLogsEachGeneration() {
		GANeuralNetUpdate updater = null;
		World.Play(g => new GameEvent[] {
			updater = g.AddComponent<GANeuralNetUpdate>().Set(u => {
				// The checkpoint sits at z 0, where the car starts, so each scored run already
				// includes the bonus of 100.
				u.prefab = Course<ANNControllerFunction>(0);
				u.startpoint = World.Add<Transform>("start");
				u.numParent = 3; u.numOffspring = 6; u.numGeneration = 2;
			}) });
		Engine.Run(10);
		Assert.True(updater.getComplete());
		// The file is expected to be XML holding one nn element per generation, each with a
		// fitness above 100 and a gene of 30 comma-separated values.
		var log = System.Xml.Linq.XDocument.Parse(FileIOUtility.ReadText(FileIOUtility.getReadFilePath()));
		var generations = log.Root.Elements("nn").ToList();
		Assert.Equal(2, generations.Count);
		Assert.All(generations, nn => {
			Assert.True(float.Parse((string)nn.Attribute("fitness")) > 100);
			Assert.Equal(30, ((string)nn.Attribute("gene")).Split(',').Length);
		});
	}

	[Fact]
	public void GaImprovesItsBestForTheCallersFunction() {
		Utility.setRandomSeed(4);
		var peak = new Peak();
		var ga = new GA(40, 10, 2, 1, -1);
		ga.setFunction(peak);
		ga.initFitness();
		float first = ga.getParent().Max(p => p.getFitness());
		for (int t = 0; t < 30; t++) {
			// Each round breeds 40 offspring, crosses and mutates them, scores them with Peak and
			// keeps 10 as the next parents. The best must beat the first best and come within
			// 0.001 of 0.
			var offspring = ga.createOffspring(ga.getParent(), 40);
			ga.CrossOver(offspring, 0.4f);
			ga.Mutate(offspring, 0.6f, 0.1f);
			foreach (var o in offspring) o.setFitness(peak.getFitness(o.getPosition()));
			ga.setParent(ga.selection(offspring, 10));
		}
		Assert.True(ga.getParent()[0].getFitness() > first);
		Assert.True(ga.getParent()[0].getFitness() > -0.001f);
	}

	[Fact]
	public void RouletteStaysInTheTableWhenUnscoredStandAmongScored() {
		var ga = new GA(3, 3, 1, 1, -1);
		// The first particle is never scored. Selection must still return only the fitness-2
		// particle, and createOffspring must still fill all three slots.
		var mixed = new[] { new Particle(1), new Particle(1), new Particle(1) };
		mixed[1].setFitness(1);
		mixed[2].setFitness(2);
		Assert.All(ga.selection(mixed, 3), p => Assert.Equal(2, p.getFitness()));
		Assert.Equal(3, ga.createOffspring(mixed, 3).Length);
	}

	[Fact]
	public void SelectionCarriesTheEliteOverAtTheFront() {
		Utility.setRandomSeed(5);
		var ga = new GA(50, 5, 1, 1, -1);
		var offspring = Enumerable.Range(0, 50).Select(i => new Particle(1)).ToArray();
		// Fitness is 0 at index 0, 1.001 at index 49 and 1 elsewhere. Selecting 5 with one elite
		// must put offspring[49] first and leave no empty slot.
		for (int i = 0; i < 50; i++) offspring[i].setFitness(i == 0 ? 0 : i == 49 ? 1.001f : 1);
		var next = ga.selection(offspring, 5, 1);
		Assert.Same(offspring[49], next[0]);
		Assert.DoesNotContain(null, next);
	}

	[Fact]
	public void PsoFindsTheOptimumOfANegativeFitness() {
		Utility.setRandomSeed(4);
		var pso = new PSO();
		pso.createParticle(2, 20);
		pso.setFitnessFunction(new Peak());
		pso.initParticle(1, -1);
		// Right after init, each particle's best equals its current fitness. Fifty
		// update-and-score rounds must then bring the best position to within two decimal places
		// of (0.5, -0.25), even though every fitness is negative.
		Assert.All(pso.getParticles(), p => Assert.Equal(p.getFitness(), p.getBestFitness()));
		for (int t = 0; t < 50; t++) {
			pso.update();
			pso.calcFitness();
		}
		Assert.Equal(0.5f, pso.getBestPosition()[0], 2);
		Assert.Equal(-0.25f, pso.getBestPosition()[1], 2);
	}
}
