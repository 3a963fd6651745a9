/*
 * Implements a three-layer sigmoid network trained by backpropagation with momentum. Weights start
 * uniform in [0,1) from Utility.NextDouble, or are set one at a time through setWih and setWho, as
 * GANeuralNetUpdate does in the order that getRequireGene counts. feedForward stores the input and
 * the hidden and output sums before the sigmoid, and feedBack reads those stored values, so each
 * feedBack must follow the feedForward for the same sample.
 */
using System;

public class BackPropagation
{
	private int numInput; //input layer num
	private int numHidden; //hidden layer num
	private int numOutput; //output layer num
 
	private float[] input;  //inputlayer array
	private float[] hidden; //hidden layer array
	private float[] output; //outputlayer  array
	/// <summary>
	/// Sigmoid outputs of the last feedForward; output keeps the sums before the sigmoid.
	/// </summary>
	private float[] outputnet;
 
	private float [,] wih;  //input → hidden weight
	private float [,] who;  //hidden → output weight
	
	/// <summary>
	/// Previous weight changes for the momentum term; they start at zero, so the first update has
	/// no momentum.
	/// </summary>
	private float[,] dwih;	//before delta input→hidden weight
	private float[,] dwho;	//before delta hidden → output weigth
	
	
	private float Error;    //error
	
	private float eita=0.8f;    //learning rate
	private float alpha=0.7f;	//momentum
 
 
 
	public BackPropagation(int _numInput,int _numHidden,int _numOutput)
	{
		this.numInput=_numInput;
		this.numHidden=_numHidden;
		this.numOutput=_numOutput;
		
		input=new float[this.numInput];
		hidden=new float[this.numHidden];
		output=new float[this.numOutput];
		outputnet=new float[this.numOutput];
 
		wih=new float[this.numInput,this.numHidden];
		dwih=new float[this.numInput,this.numHidden];
		for(int i=0;i<this.numInput;i++)
		{
			for(int h=0;h<this.numHidden;h++)
			{
				wih[i,h]=(float)Utility.NextDouble();
				dwih[i,h]=0;
			}
		}
 
		who=new float[this.numHidden,this.numOutput];
		dwho=new float[this.numHidden,this.numOutput];
		for(int h=0;h<this.numHidden;h++)
		{
			for(int o=0;o<this.numOutput;o++)
			{
				who[h,o]=(float)Utility.NextDouble();
				dwho[h,o]=0;
			}
		}
	}
	
	/**************
	*feedforward
	**************/
	public float[] feedForward(float [] inputs)
	{
		// Zeroing is needed because the loops below accumulate into hidden and output; outputnet
		// is fully overwritten instead.
		flush();
	 	//input layer
	    for(int i=0;i<numInput;i++)
	    {
		    this.input[i]=inputs[i];
	    }
	    //hidden layer
	    for(int h=0;h<numHidden;h++)
	    {
		    for(int i=0;i<numInput;i++)
		    {
			    // hidden[h] keeps the raw weighted sum, and sigmoid is applied wherever it is
			    // read.
			    hidden[h]=hidden[h]+wih[i,h]*input[i];
		    }
	    }
    
	    //output layer
	    for(int o=0;o<numOutput;o++)
	    {
			for(int h=0;h<numHidden;h++)
			{
				output[o]=output[o]+who[h,o]*sigmoid(hidden[h]);
			}
	    }
		
		for(int i=0;i<numOutput;i++){
			outputnet[i]=sigmoid(output[i]);	
		}
	    // Returns the internal array, so the next feedForward overwrites what a caller holds;
	    // getOutput returns a copy.
	    return outputnet;
	}
	
	/**************
	*Feedback Algorithm
	**************/
	public void feedBack(float [] t){
		//quare error
	    float _err=0;
	    for(int i=0;i<numOutput;i++)
	    {
		    _err = _err + ((t[i] - sigmoid(output[i])) * (t[i] - sigmoid(output[i])));
	    }
	    this.Error=_err;
	 
	 
	    //prepare
	    float[] deltaOutput=new float[numOutput];
	    // Each output delta is (target - output) times the sigmoid slope at the sum; with sum 0
	    // and target 1 that is 0.5 * 0.25 = 0.125.
	    float[] deltaHidden=new float[numHidden];
	    //Error Output layer
	    for(int i=0;i<numOutput;i++)
	    {
		    //NOTE : use output value before sigmoid function 
		    deltaOutput[i]=(t[i]-outputnet[i])*deltaSigmoid(output[i]);
	    }
	 
		
	    //Error Hidden layer
	    for(int h=0;h<numHidden;h++)
	    {
		    float _deltaHidden=0f;
		    for(int o=0;o<numOutput;o++)
		    {
			    // This uses the hidden→output weight of the forward pass, before it is updated.
			    _deltaHidden=_deltaHidden+(who[h,o]*deltaOutput[o]);
				//batch
				float _dwho = (eita * deltaOutput[o] * sigmoid(hidden[h]))+(alpha * dwho[h, o]);
			    // The change is added because the delta already carries the sign of target minus
			    // output. With delta 0.125, hidden activation 0.5 and no earlier change, the step
			    // is 0.8 * 0.125 * 0.5 = 0.05.
			    dwho[h,o]=_dwho;
			    who[h,o] = who[h,o] + _dwho;
		    }
		    deltaHidden[h]=_deltaHidden*deltaSigmoid(hidden[h]);
	    }
		
 
	    //weights input → hidden
	    for(int h=0;h<numHidden;h++)
	    {
		    for(int i=0;i<numInput;i++)
		    {
			    // Input weights use the raw input value, because the input layer has no
			    // activation.
			    dwih[i,h] = (eita * deltaHidden[h] * input[i])+(alpha * dwih[i,h]);
			    wih[i,h] = wih[i,h] + dwih[i,h];
		    }
	    }
		
	}
	
	
	//flush all array
	void flush(){
		for(int i=0;i<numInput;i++){
			input[i]=0;	
		}
		for(int i=0;i<numHidden;i++){
			hidden[i]=0;	
		}
		for(int i=0;i<numOutput;i++){
			output[i]=0;	
		}
	}
	
	//sigmoid function
	float sigmoid(float x)
	{
		// Large negative x sends Exp to infinity and the result to 0, so values stay within [0,1].
		return 1/(1+(float)System.Math.Exp(-x));
	}
	//▽sigmoid function
	float deltaSigmoid(float x)
	{
		return sigmoid(x)*(1-sigmoid(x));
	}
	//getter
	public float getError(){
		return Error;	
	}
	public float[] getInput(){
		float[] e=new float[numInput];
		for(int i=0;i<numInput;i++){
			e[i]=input[i];	
		}
		return e;
	}
	public float[] getHidden(){
		float[] e=new float[numHidden];
		for(int i=0;i<numHidden;i++){
			e[i]=sigmoid(hidden[i]);	
		}
		return e;
	}
	public float[] getOutput(){
		float[] e=new float[numOutput];
		for(int i=0;i<numOutput;i++){
			e[i]=sigmoid(output[i]);	
		}
		return e;
	}
	public float getWih(int _i,int _h){
		return wih[_i,_h];
	}
	public float getWho(int _h, int _o){
		return who[_h,_o];
	}
	
	public int getNumInput(){
		return numInput;	
	}
	public int getNumHidden(){
		return numHidden;	
	}
	public int getNumOutput(){
		return numOutput;
	}
	
	public void setWih(int _i,int _h,float _v){
		wih[_i,_h]=_v;
	}
	
	public void setWho(int _h,int _o,float _v){
		who[_h,_o]=_v;
	}
	
	public int getRequireGene(){
		// Gene length; for 3 inputs, 3 hidden and 4 outputs it is 9 + 12 = 21.
		return numInput*numHidden+numHidden*numOutput;	
	}
}
