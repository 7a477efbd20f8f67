public delegate void NoneParamDelegate();
