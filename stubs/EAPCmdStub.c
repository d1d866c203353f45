/* Stand-in for the CAD's C++ procedure libraries, which can't be had here. Exports InitCSharp,
   UnInitCSharp and Echo, a procedure of the shape of EAPCmdExcutor.Delegate_Excute; built with
   -DNO_INIT it lacks InitCSharp and UnInitCSharp. */
#include <stdio.h>
#include <string.h>

static int g_init = 0;
static char g_result[4096];

#ifndef NO_INIT
void *InitCSharp(void)
{
    g_init = 1;
    return NULL;
}

void *UnInitCSharp(void)
{
    g_init = 0;
    return NULL;
}
#endif

/* Returns "init=<1 while InitCSharp is in effect, else 0> <parameter>" as NUL-terminated UTF-8. */
char *Echo(const char *_parameter, int _parameterLen, int *_resultLen)
{
    snprintf(g_result, sizeof(g_result), "init=%d %.*s", g_init, _parameterLen, _parameter);
    *_resultLen = (int)strlen(g_result);
    return g_result;
}
