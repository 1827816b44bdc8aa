/*
 * Integer gender codes; Unknown sits below zero, apart from 0 and 1.
 */
namespace GardeTor.Analysis
{
    public enum GenderType {
        Unknown=-1,//性别未知
        Male=0,
        Female=1,
    }
}
