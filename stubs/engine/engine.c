/* Stand-in for the native TV engine (a device and renderer, not rebuilt): placeholder until the stand-in is written. */
int enginestub_placeholder(void) { return 0; }
