namespace Utils.FastGraphs
{
  /// <summary>
  /// Delegate is used for progress notification while executing different algorithms
  /// </summary>
  /// <param name="progress">Amount of job done ( percentage, 0..100 )</param>
  public delegate void ProgressDelegate( int progress );
}
