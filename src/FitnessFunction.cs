/// <summary>
/// What GA and PSO maximise; the caller hands it in through setFunction / setFitnessFunction.
/// </summary>
public interface FitnessFunction {
	float getFitness(float[] position);
}
