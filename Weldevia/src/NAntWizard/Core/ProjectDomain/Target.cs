/*
 * Node of a build-target graph. Each target gets its dependencies at construction and adds itself
 * to each one's dependents, so dependencies are made first and a target's dependents grow as later
 * targets are built.
 */
using System;
using System.Collections.Generic;

using Wintellect.PowerCollections;

namespace Weldevia.NAntWizard.Core.ProjectDomain {
	public class Target {
		private string name;
		private string description;
		private Target[] dependencies;
		private List<Target> dependents = new List<Target>();

		public Target(string name, string description, params Target[] dependencies) {
			Contract.CheckNotNullNorEmpty(name);
			// A null dependency array becomes an empty one, so later loops need no null check.
			if (dependencies == null)
				dependencies = new Target[0];

			this.name = name;
			this.description = description;
			this.dependencies = dependencies;

			// Setting up cross-links
			foreach (Target dependency in dependencies) {
				dependency.dependents.Add(this);
			}
		}

		public string Name {
			get { return name; }
		}

		public string Description {
			get { return description; }
		}

		public bool IsPrivate {
			get { return description == null; }
		}

		public IList<Target> Dependencies {
			get { return Array.AsReadOnly(dependencies); }
		}

		public IList<Target> Dependents {
			get { return dependents.AsReadOnly(); }
		}

		/// <summary>
		/// Checks direct dependencies first, then asks each dependency recursively, depth first.
		/// </summary>
		public bool DependsOn(Target target) {
			// Checks first level dependency
			if (Array.IndexOf(dependencies, target) != -1)
				return true;

			// Checks all future dependencies
			Predicate<Target> match = delegate(Target t) {
				return t.DependsOn(target);
			};
			return (Array.Find(dependencies, match) != null);
		}

		/// <summary>
		/// Unites direct and indirect dependencies, dropping duplicates; if C depends on B and B on
		/// A, C gives B and A, in no promised order.
		/// </summary>
		public Target[] GetDependenciesRecursively() {
			Set<Target> set = new Set<Target>();
			set.AddMany(dependencies);

			foreach (Target dependency in dependencies) {
				set.AddMany(dependency.GetDependenciesRecursively());
			}

			return set.ToArray();
		}

		public Target[] GetDependentsRecursively() {
			Set<Target> set = new Set<Target>();
			set.AddMany(dependents);

			foreach (Target dependent in dependents) {
				set.AddMany(dependent.GetDependentsRecursively());
			}

			return set.ToArray();
		}

		public override string ToString() {
			return name;
		}
	}
}
