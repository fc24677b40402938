/*
 * Exposes one shared Random subclass, created on first read of Instance; the private constructor
 * blocks other instances, so all callers draw from one sequence.
 */
using System;

namespace GrowLogicalCore
{
    public class RandomProvider : Random
    {
        private static RandomProvider instance = null;
        
        public static RandomProvider Instance
        {
            get
            {
                if(instance == null){
                    instance = new RandomProvider();
                }
                return instance;
            }
        }
        
        private RandomProvider() : base()
        {
        }
    }
}
